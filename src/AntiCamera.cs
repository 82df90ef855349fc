/*
 * Empty marker component that CameraScript finds by type and moves around.
 */
using UnityEngine;

public class AntiCamera : MonoBehaviour
{
}

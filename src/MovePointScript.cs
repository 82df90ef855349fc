/*
 * Flags marking a movement point as first, last or an exit.
 */
using UnityEngine;

public class MovePointScript : MonoBehaviour
{
	public bool firstPoint;
	public bool lastPoint;
	public bool isExit;
}

using UnityEngine;

// The border around the hover text.
public class HoverTextBorder : MonoBehaviour
{

}

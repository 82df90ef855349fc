using UnityEngine;

// Attach to all FLOOR objects/prefabs to set correct Material for Footstep.cs sounds
public class FloorScript : MonoBehaviour
{
    /// <summary>
    /// Forms the clip path footsteps/&lt;myMaterial&gt;1 or 2.
    /// </summary>
    public string myMaterial;
    public bool amRug;

}

using UnityEngine;

public class FeelingsScript : MonoBehaviour
{
    // When used assign feelings particle effects from child object (prefab feeling object)
    // Let object Effects be at index 0, LikesPlayer index 1 etc
    // You find these objects and Animators on the Elsie character objects

    public ParticleSystem[] feelingsEffects = new ParticleSystem[4];

    public void SetFeeling(NPCtracker whichNPC, string whichFeeling)
    {
    }
}

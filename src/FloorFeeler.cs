/*
 * Tells the parent Footstep which FloorScript surface is underfoot and gives rugs priority: a rug
 * is always taken on entry, while plain ground replaces the floor only when no rug is under it.
 */
using UnityEngine;

public class FloorFeeler : MonoBehaviour
{
    bool isOnRug;
    Footstep footStep;

    // Use this for initialization
    void Start ()
    {
        footStep = GetComponentInParent<Footstep>();
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "ground")
        {
            if(other.gameObject.GetComponent<FloorScript>() != null)
            {
                if(other.gameObject.GetComponent<FloorScript>().amRug)
                {
                    footStep.SetCurrentFloor(other.gameObject.GetComponent<FloorScript>());
                    // Plain ground entered while still on the rug is ignored from now on.
                    isOnRug = true;
                }
                else if(!isOnRug)
                {
                    footStep.SetCurrentFloor(other.gameObject.GetComponent<FloorScript>());
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(isOnRug && other.gameObject.tag == "ground")
        {
            if (other.gameObject.GetComponent<FloorScript>() != null)
            {
                if(other.gameObject.GetComponent<FloorScript>().amRug)
                {
                    // This only clears the flag, so the rug stays the current floor until another
                    // ground trigger is entered.
                    isOnRug = false;
                }
            }
        }
    }
}

/*
 * Re-runs the sibling EventScript's StartEvent for each collider staying inside this trigger.
 */
using UnityEngine;

public class EventStarterContinuous : MonoBehaviour
{
    void OnTriggerStay(Collider other)
    {
        gameObject.GetComponent<EventScript>().StartEvent(other);
    }
}

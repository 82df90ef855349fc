/*
 * Attaches this object to the head of the NPC above it. It finds the parent NPCtracker, then a
 * HeadFinder among that NPC's children, copies the head's position and rotation, and reparents to
 * the head. If either component is missing, nothing changes.
 */
using UnityEngine;

public class LookAtMe : MonoBehaviour
{
    void Start()
    {
        FindHeadFinder();
    }

    public void FindHeadFinder()
    {
        if (GetComponentInParent<NPCtracker>() != null)
        {
            if (GetComponentInParent<NPCtracker>().gameObject.GetComponentInChildren<HeadFinder>() != null)
            {
                var head = GetComponentInParent<NPCtracker>().gameObject.GetComponentInChildren<HeadFinder>().gameObject;
                gameObject.transform.position = head.transform.position;
                gameObject.transform.rotation = head.transform.rotation;
                gameObject.transform.parent = head.transform;
            }
        }
    }
}

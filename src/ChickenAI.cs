/*
 * Once the food object is active, the chicken walks by NavMeshAgent to endPosition. On arrival it
 * switches from walking to eating, and isThere latches so it stays there.
 */
using UnityEngine;

public class ChickenAI : MonoBehaviour
{
	public GameObject chickenFood;
	public Transform endPosition;
	private bool isThere;

	void Start ()
	{
		
	}

	void Update ()
	{
		// Height is ignored by copying the chicken's own y, and Unity's Vector3 == allows tiny
		// differences.
		if (gameObject.transform.position == new Vector3 (endPosition.position.x, gameObject.transform.position.y, endPosition.position.z) && isThere == false) {
			gameObject.GetComponentInChildren<Animator> ().SetBool ("eating", true);
			gameObject.GetComponentInChildren<Animator> ().SetBool ("walking", false);
			isThere = true;
		} else if (chickenFood.activeSelf == true && isThere == false) {
			gameObject.GetComponent<UnityEngine.AI.NavMeshAgent> ().destination = endPosition.position;
			gameObject.GetComponent<UnityEngine.AI.NavMeshAgent> ().isStopped = false;
			gameObject.transform.LookAt (chickenFood.transform.position);
			gameObject.GetComponentInChildren<Animator> ().SetBool ("walking", true);
		}
	}
}

/*
 * When the player enters this trigger, it starts or finishes the journal quest named by whichTask
 * through JournalManager.
 */
using UnityEngine;

public class SetTaskTrigger : MonoBehaviour {
	public string whichTask;
	public bool endsTask;

	void OnTriggerEnter (Collider other){
		// A quest starts only if it is in neither list. It ends only if it is current and not
		// done, so entering the trigger again does nothing.
		if(other.gameObject.tag == "Player" && (endsTask == false && !FindObjectOfType<JournalManager>().currentQuests.Contains(whichTask) && !FindObjectOfType<JournalManager>().doneQuests.Contains(whichTask) || (endsTask && FindObjectOfType<JournalManager>().currentQuests.Contains (whichTask) && !FindObjectOfType<JournalManager>().doneQuests.Contains (whichTask)))){
			FindObjectOfType<JournalManager>().SetNewQuest (whichTask, endsTask);
		}
	}
}

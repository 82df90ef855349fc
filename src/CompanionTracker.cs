/*
 * Manages which companion follows the player. SetCurrentCompanion starts ReplaceCompanion. With no
 * companion it spawns the new one at once; otherwise it waits for dialog to end and opens a
 * selector, whose answer arrives through SelectNew or SelectOld. SelectNew runs DismissCompanion,
 * which sends the old pet away and then spawns the pending newCompanion through SpawnCompanion.
 * Companions are matched by GameObject name.
 */
using UnityEngine;
using System.Collections;

public class CompanionTracker : MonoBehaviour
{
	public string currentCompanion;
	private string newCompanion;

	private GameObject currentCompanionObject;
	private GameObject oldCompanionObject;
	private PetScript currentPetScript;

	private SaveScript saveScript;
	private DialogScript dialogScript;
	private GUIScript guiScript;

	void Start ()
	{
		FindScripts ();
	}

	void FindScripts()
	{
		saveScript = FindObjectOfType<SaveScript> ();
		dialogScript = FindObjectOfType<DialogScript> ();
		guiScript = FindObjectOfType<GUIScript> ();
	}

	public void SetCurrentCompanion(string thisCompanion)
	{
		// The coroutine runs only up to its first yield before SaveState is called.
		StartCoroutine(ReplaceCompanion(thisCompanion));
		saveScript.SaveState ();
	}

	public IEnumerator SpawnCompanion()
	{
		if (dialogScript == null) {
			FindScripts ();
		}
		if (dialogScript.isInDialog) {
			yield return new WaitUntil (() => dialogScript.isInDialog == false);
		}

		//remove the current pet starting
		PetScript[] allPetScripts = FindObjectsOfType<PetScript> ();
		foreach (PetScript pet in allPetScripts) {
			// && binds first, so every pet away from home is destroyed, plus the home pet named as
			// the current companion, so that it does not appear twice.
			if (pet.iAmHome == false || pet.iAmHome && pet.gameObject.name == currentCompanion) {
				Destroy (pet.gameObject);
			}
		} 

		if (currentCompanion != string.Empty && currentCompanion != null) { //if I need a companion...
			// Loads the prefab from Resources by name, as "Items/Companions/" plus the companion
			// name.
			currentCompanionObject = Instantiate (Resources.Load ("Items/Companions/" + currentCompanion) as GameObject); 

			if (currentCompanionObject != null) {
				currentCompanionObject.GetComponent<NPCtracker> ().nameKnown = true;
				currentPetScript = currentCompanionObject.GetComponent<PetScript> ();
				// Renamed to the companion name so later name checks in SpawnCompanion and
				// RemoveHomePet find it.
				currentCompanionObject.name = currentCompanion;
				currentPetScript.Appear (); 
			}
		}

	}

	public IEnumerator DismissCompanion()
	{
		if (dialogScript == null) {
			FindScripts ();
		}
		if (dialogScript.isInDialog) {
			yield return new WaitUntil (() => dialogScript.isInDialog == false);
		}
		if (oldCompanionObject != null) {
			// Gives the dialog text time to fade before the old companion speaks.
			yield return new WaitForSeconds (dialogScript.dialogOppTextFadeInTime);
			dialogScript.hasJustDismissedCompanion = true;
			dialogScript.EnterDialog (oldCompanionObject);
			oldCompanionObject.tag = string.Empty;
		}

		currentPetScript.GoAway(true);
		// After sending the pet away, waits for any dialog this started, or 3 s if none, before
		// choosing what to spawn.
		if (dialogScript.isInDialog) {
			yield return new WaitUntil (() => dialogScript.isInDialog == false);
		} else {
			yield return new WaitForSeconds (3f);
		}

		// Spawns only a different, non-empty choice; otherwise the player is left with no
		// companion.
		if (newCompanion != currentCompanion && newCompanion != null && newCompanion != string.Empty) {
			currentCompanion = newCompanion;
			StartCoroutine (SpawnCompanion ());
		} else {
			currentCompanion = string.Empty;
		}
	}

	public IEnumerator ReplaceCompanion(string thisNewCompanion)
	{
		newCompanion = thisNewCompanion;

		if (currentCompanionObject != null) {
			oldCompanionObject = currentCompanionObject;
		}
			//replace current companion with new companion

		if (currentCompanion != string.Empty) {
			//find current companion, dismiss them
			if (dialogScript.isInDialog) { //if they're talking, wait until they stop talking
				yield return new WaitUntil (() => dialogScript.isInDialog == false);
			}

			//open selector window for new companion. On selecting one, dismiss current companion. After 3 secs OR a dialog popup, 
			//summon new companion
			guiScript.CompanionSelectOpen (currentCompanion, newCompanion);


		} else 
		{
			currentCompanion = newCompanion;
			StartCoroutine(SpawnCompanion ());	
		}
			
	}

	public void RemoveCompanion() {
		currentCompanion = string.Empty;
	}

	public void RemoveHomePet() {
		var allPets = FindObjectsOfType<PetScript>();
		foreach (PetScript pet in allPets) {
			// Matches the pending newCompanion, not the current one.
			if (pet.iAmHome && pet.gameObject.name == newCompanion) {
				pet.GoAway (false);
			}		
		}
	}

	public void SelectNew()
	{
		StartCoroutine (DismissCompanion ());
	}

	public void SelectOld()
	{
		// Keeping the current choice: newCompanion now equals it, and clearing the old object
		// means DismissCompanion plays no farewell dialog for it.
		newCompanion = currentCompanion;
		oldCompanionObject = null;
	}

}

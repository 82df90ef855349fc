/*
 * Runs the district travel map. OpenTravelMap sets MoveScript.menuOpen and shows the map, enabling
 * buttons and clearing clouds only for episodes DLCTracker lists as available. Choosing an area
 * stores its episode name and shows a confirmation popup; confirming closes the map and hands the
 * move to DLCTracker. Area tags are also turned into display names, both for hover text and for
 * the current-area name that SwitchArea sets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TravelMapScript : MonoBehaviour {
	public GameObject travelMap;
	public GameObject travelPopup;
	public Button[] areaButtons;
	public Animator[] cloudAnimators;
	public Text duberdonName;
	public Text currentDistrict;

	GUIScript guiScript;
	DLCTracker dlcTracker;
	MoveScript moveScript;
	DialogScript dialogScript;
	InteractScript interactScript;
	AreaInventory areas;
	string currentAreaName;
	string moveToEpisodeName;
	
	
	void Start(){
		FindScripts();
	}
	void FindScripts(){
		guiScript = FindObjectOfType<GUIScript>();
		dlcTracker = FindObjectOfType<DLCTracker>();
		moveScript = FindObjectOfType<MoveScript>();
		dialogScript = FindObjectOfType<DialogScript>();
		interactScript = FindObjectOfType<InteractScript>();
		areas = FindObjectOfType<AreaInventory>();
	}
	
	public void OpenTravelMap(){
		if (guiScript == null || moveScript == null || dialogScript == null){
			FindScripts();
		}
		// Nothing opens while a dialog is running.
		if (!dialogScript.isInDialog){
			moveScript.menuOpen = true;
			guiScript.closeUIBG.SetActive(true);
			travelMap.SetActive(true);
			LockUnlockButtons();
			dlcTracker.FindOwnedEpisodes();
			dialogScript.HideDialogItems(true);
			interactScript.SetHoverText(null);
			duberdonName.text = "Duberdon";
			currentDistrict.text = string.Empty;
			TravelPopupOnOff(false);
		}
	}
	public void TravelPopupOnOff(bool onOff){
		travelPopup.SetActive(onOff);
	}
	public void ReadyToMoveToEpisode(string whichEpisode){
		moveToEpisodeName = whichEpisode;
		TravelPopupOnOff(true);
	}
	public void ReallyMoveToEpisode(){
		TravelPopupOnOff(false);
		CloseTravelMap();
		// "EP1.5" is sent to a fixed level and entrance 1 by running DLCTracker's fade coroutine
		// on this object. Every other name goes through MoveToEpisode.
		if (moveToEpisodeName == "EP1.5"){
			dlcTracker.goToLevel = "duberdon-guest-harbor";
			dlcTracker.moveToWhichNumber = 1;
			StartCoroutine(dlcTracker.FadeAndMove());
		} else {
			dlcTracker.MoveToEpisode(moveToEpisodeName);
		}
	}
	void LockUnlockButtons(){
		if (dlcTracker == null){
			FindScripts();
		}
		// A button or cloud counts as available when its GameObject name appears in
		// availableEpisodes.
		foreach(Button thisButton in areaButtons){
			if (dlcTracker.availableEpisodes.Contains(thisButton.name)){
				thisButton.gameObject.SetActive(true);
				thisButton.interactable = true;
			} else {
				thisButton.gameObject.SetActive(false);
			}
		}
		foreach (Animator thisAnimator in cloudAnimators){
			if (dlcTracker.availableEpisodes.Contains(thisAnimator.gameObject.name)){
				thisAnimator.Play("off");
			} else {
				thisAnimator.Play("on");
				// Clouds over locked areas get a random speed between 0.8 and 1.2, so they do not
				// animate in step.
				thisAnimator.speed = Random.Range(0.8f, 1.2f);
			}
		}
	}
	
	public void CloseTravelMap(){
		if (guiScript == null || moveScript == null || dialogScript == null){
			// When references had to be looked up, the dialog check is skipped for that call.
			FindScripts();
		} else if (dialogScript.isInDialog){
			dialogScript.HideDialogItems(false);
		}
		guiScript.closeUIBG.SetActive(false);
		travelMap.SetActive(false);
		moveScript.StopFromDialogWalking(false);
		moveScript.menuOpen = false;
	}
	public void HoverAreaButton(string whichTag){
		if (whichTag != string.Empty && whichTag != null){
			string areaName;
			areas.areaTagName.TryGetValue(whichTag, out areaName);
			// The stored name's final character is dropped before display, so a 7-character entry
			// shows 6.
			interactScript.SetHoverTextSpecific(areaName.Substring(0, areaName.Length - 1));
		} else {
			interactScript.SetHoverText(null);
		}
	}
	public void SetCurrentAreaName(string whichTag){
		areas.areaTagName.TryGetValue(whichTag, out currentAreaName);
	}
}

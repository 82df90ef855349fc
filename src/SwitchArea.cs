/*
 * Moves the player to another level, or opens the travel map, when MoveToScene is called. A level
 * change may require a known fact and, optionally, a completed quest. When the move is allowed,
 * FadeAndMove ends any dialog and reports the area name, audio time and time spent here. It plays
 * the fade-out, then after 0.6 seconds stores the target level and entrance number on MoveScript
 * and loads the loading-screen scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SwitchArea : MonoBehaviour {
	public string goToLevel;
	public string goToLevelTag;
	public string altRequirement;
	public bool switchDistrict;
	public bool requirementNeedsToBeMet;
	public int moveToWhichNumber;
	Animator fadeToBackAnimator;
	AudioManager audioManager;
	TravelMapScript travelMap;
	AnalyticsScript analyticsScript;
	EssentialItems essentials;
	/// <summary>
	/// Seconds since Start, added each frame in Update and sent to analytics on leaving.
	/// </summary>
	float timeSpentHere;
	
	void Start () {
		FindScripts();
		timeSpentHere = 0f;
	}
	void Update(){
		timeSpentHere += Time.deltaTime;
	}
	void FindScripts(){
		audioManager = FindObjectOfType<AudioManager>();
		travelMap = FindObjectOfType<TravelMapScript>();
		analyticsScript = FindObjectOfType<AnalyticsScript>();
		essentials = FindObjectOfType<EssentialItems>();
	}
	
	public void MoveToScene(){
		if (travelMap == null || essentials == null){
			FindScripts();
		}
		// With switchDistrict set, only the travel map opens. Otherwise the move is allowed when
		// no requirement is needed, or when the goToLevelTag fact is known and altRequirement is
		// null, empty, or listed in the journal's done quests; anything else goes to SetCantLeave.
		if (switchDistrict){
			travelMap.OpenTravelMap();
		} else if (!requirementNeedsToBeMet || (requirementNeedsToBeMet && FindObjectOfType<KnownFacts>().getFact(goToLevelTag) && altRequirement == null 
		|| (requirementNeedsToBeMet && FindObjectOfType<KnownFacts>().getFact(goToLevelTag) && altRequirement == string.Empty) || 
		(requirementNeedsToBeMet && FindObjectOfType<KnownFacts>().getFact(goToLevelTag) && altRequirement != string.Empty && FindObjectOfType<JournalManager>().doneQuests.Contains(altRequirement)) || 
		(requirementNeedsToBeMet && FindObjectOfType<KnownFacts>().getFact(goToLevelTag) && altRequirement != null && FindObjectOfType<JournalManager>().doneQuests.Contains(altRequirement)))){
			StartCoroutine(FadeAndMove());
		} else {
			SetCantLeave();
		}
	}
	public IEnumerator FadeAndMove(){
		if (audioManager == null || analyticsScript == null || travelMap == null){
			FindScripts();
		}
		if (FindObjectOfType<DialogScript>().isInDialog){
			FindObjectOfType<DialogScript>().ExitDialogueImmediately();
		}
		travelMap.SetCurrentAreaName(goToLevelTag);
		audioManager.SaveCurrentTime();
		analyticsScript.LevelComplete(timeSpentHere);
		analyticsScript.LevelTransition(goToLevel);
		
		
		// The fade animator used is the one on the StateChanger found under the MoveScript object.
		fadeToBackAnimator = FindObjectOfType<MoveScript>().gameObject.GetComponentInChildren<StateChanger>().gameObject.GetComponent<Animator>();
		fadeToBackAnimator.Play("fadeoutofscene");
		
		// The 0.6-second wait lets the fade-out play before the scene is replaced.
		yield return new WaitForSeconds(0.6f);
		FindObjectOfType<MoveScript>().nextLevel = goToLevel;
		FindObjectOfType<MoveScript>().moveToWhichNumber = moveToWhichNumber;
		SceneManager.LoadScene("loading-screen");
	}
	public void SetCantLeave(){
	}
}

/*
 * Performs one scene change when ChangeState is called: turning an object on or off, playing a
 * named animation, opening a door with its sound, or fading out. It then asks MoveScript to
 * rebuild its interactables. FadeInScene, and Start in the credits scene, play the matching
 * fade-in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StateChanger : MonoBehaviour {
	public string whichFact;
	public bool thisOpensDoor;
	public bool fadeToBlack;
	public GameObject setThisItemOn;
	public GameObject setThisItemOff;
	public string playAnimationOnMe;
	
	float fadeTime = 0f;
	AudioManager audioManager;
	KnownFacts knownFacts;
	MoveScript moveScript;
	
	void Start () {
		if (SceneManager.GetActiveScene().name == "credits"){
			gameObject.GetComponent<Animator>().Play("fadeintoscene");
		}
		FindScripts();
	}
	void FindScripts(){
		audioManager = FindObjectOfType<AudioManager>();
		moveScript = FindObjectOfType<MoveScript>();
	}
	
	public void ChangeState(){
		if (audioManager == null){
			FindScripts();
		}
		
		// Only the first option that is set runs, in this order: object on, object off, named
		// animation, door, fade.
		if (setThisItemOn != null){
			setThisItemOn.SetActive(true);
		} else if (setThisItemOff != null){
			setThisItemOff.SetActive(false);
		} else if (playAnimationOnMe != string.Empty && gameObject.GetComponentInChildren<Animator>() != null){
			gameObject.GetComponentInChildren<Animator>().Play(playAnimationOnMe);
		} else if (thisOpensDoor){
			gameObject.GetComponent<Animator>().Play("dooropen");
			if (gameObject.GetComponent<AudioSource>() != null){
				audioManager.PlaySFXFromSource(gameObject.GetComponent<AudioSource>(), "doorwait");
			}
		} else if (fadeToBlack){
			gameObject.GetComponent<Animator>().Play("fadeoutofscene");
		}
		
		// This runs after whichever branch was taken, even when none matched.
		moveScript.FindInteractables();
	}
	public void FadeInScene(){
		if (fadeToBlack){
			gameObject.GetComponent<Animator>().Play("fadeintoscene");
		}
	}
}

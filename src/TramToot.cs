/*
 * On trigger entry, plays a toot sound and slows the parent Animator to a stop. Once the object
 * leaves, the Animator speeds back up to 1.
 */
using UnityEngine;

public class TramToot : MonoBehaviour {
	AudioManager audioManager;
	Animator myAnimator;
	bool slowdown;
	bool speedup;
	float currentSpeed;
	float startSpeed;
	public float speedFactor = 0.1f;

	void Start () {
		FindScripts();
	}
	void FindScripts(){
		audioManager = FindObjectOfType<AudioManager>();
		myAnimator = GetComponentInParent<Animator>();
		startSpeed = myAnimator.speed;
		currentSpeed = startSpeed;
	}
	
	void Update () {
		if (speedup){
			// Speed changes by speedFactor per frame, so at 0.1 a full stop or restart takes about
			// 10 frames.
			currentSpeed += speedFactor;
			myAnimator.speed = currentSpeed;
			if (currentSpeed >= 1){
				currentSpeed = 1;
				speedup = false;
			}
		} else if (slowdown){
			currentSpeed -= speedFactor;
			myAnimator.speed = currentSpeed;
			if (currentSpeed <= 0){
				currentSpeed = 0;
				slowdown = false;
			}
		}
	}
	
	void OnTriggerEnter(Collider other){
		if (audioManager == null || myAnimator == null){
			FindScripts();
		}
		audioManager.PlaySFXFromSource(gameObject.GetComponent<AudioSource>(), "toot");
		slowdown = true;
	}
	void OnTriggerExit(Collider other){
		slowdown = false;
		speedup = true;
	}
}

/*
 * Turns this object each frame to face the AntiCamera found at start, if one exists.
 */
using UnityEngine;

public class SoundListener : MonoBehaviour {
	AntiCamera antiCamera;
	void Start () {
		antiCamera = FindObjectOfType<AntiCamera> ();
	}

	void Update () {
		if(antiCamera != null){
			gameObject.transform.LookAt (antiCamera.gameObject.transform);
		}
	}
}

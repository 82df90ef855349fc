/*
 * Opens or closes an object whose itemKey is "DOR". Interact sets the Animator's open bool to true
 * and plays soundEffect; ReverseInteract sets it to false and plays reverseSoundEffect; other keys
 * do nothing.
 */
using UnityEngine;

public class EventItem : MonoBehaviour {

    public string itemKey;
    public string soundEffect;
    public string reverseSoundEffect;

    private bool moveObject;
    private Vector3 currentDestination;
    private Vector3 moveDestination;

    private AudioManager audioManager;

	void Start () {
        audioManager = FindObjectOfType<AudioManager>();
	}
	
	public void Interact (string key) {
        if (itemKey == "DOR") {
            gameObject.GetComponent<Animator>().SetBool("open", true);
            audioManager.PlayPitchedSFX(soundEffect);
        }
	}

    public void ReverseInteract (string key) {
        if (itemKey == "DOR") {
            gameObject.GetComponent<Animator>().SetBool("open", false);
            audioManager.PlayPitchedSFX(reverseSoundEffect);
        }
    }
}

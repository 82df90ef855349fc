using UnityEngine;
using UnityEngine.SceneManagement;


public class CinematicScript : MonoBehaviour {

	public bool switchScene; //booleans for when cinematic is finished
	public bool hoverLink;

	private GUIScript guiScript; //references to scripts
	private Animator myAnimator;
	
	
	void Start () { //find scripts and set stuff
		guiScript = FindObjectOfType<GUIScript> ();

		// The whole GUI is hidden while a cinematic plays.
		guiScript.allGUI.SetActive (false);

		myAnimator = gameObject.GetComponent<Animator> ();
	}
	
	
	void Update () {

		if (SceneManager.GetActiveScene ().name == "credits") {  //some natural end of credits stuff, just for fun
			// In the credits each frame of scrolling down adds 1 to playback speed, and scrolling
			// up subtracts 1.
			if (Input.mouseScrollDelta.y < 0) {
				myAnimator.speed++;
			} else if (Input.mouseScrollDelta.y > 0) {
				myAnimator.speed--;	
			} else if (switchScene || (Input.anyKey && hoverLink == false)) {
				SwitchScene ();		
			}
		} else if (switchScene || (Input.anyKey && hoverLink == false)) { //check if player wants to skip, options for credits or openings
			SwitchScene ();		
		}
		
	}

	void SwitchScene () { //if finished, switch scene
		if (SceneManager.GetActiveScene ().name == "credits") {
			SceneManager.LoadScene ("main-menu");	
		} else {
			// The destination is set before the loading screen loads: home-bedroom, entry 1, area
			// AR1.
			var moveScript = FindObjectOfType<MoveScript>();
			moveScript.nextLevel = "home-bedroom";
			moveScript.moveToWhichNumber = 1;
			var travelMapScript = FindObjectOfType<TravelMapScript> ();
			travelMapScript.SetCurrentAreaName ("AR1");
			SceneManager.LoadScene ("loading-screen");
		}
	}

	public void HoverLink(bool onOff) { //if player clicks link on a cinematic
		hoverLink = onOff;
	}
}

/*
 * Positions a speech-bubble UI element over an NPC each frame while it is active, projecting the
 * NPC's LookAtMe point to screen space through the camera that carries MainCamera. A caller sets
 * the NPC and the active flag through SetPosition, and an optional border object through
 * SetBorder. The border then follows the bubble's position and size, and is hidden while the
 * bubble is inactive. Both bubble and border are destroyed on DestroyOnLeave or when any scene
 * loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class SpeechTracker : MonoBehaviour {
	public bool isUsed;
	Image bgImage;
	Text text;
	float heightbuffer = 0.4f;
	public float heightDistance;
	Camera mainCamera;
	NPCtracker thisNPC;
	SettingsScript settingsScript;
	
	bool isActive;
	public string iAmOwnedBy;
	GameObject bubbleBorder;
	
	void Start(){
		FindScripts();
		// As first sibling it is drawn before, and so behind, the other children of its parent UI
		// object.
		gameObject.transform.SetAsFirstSibling();
	}
	void FindScripts(){
		Camera[] allCameras = FindObjectsOfType<Camera>();
		// If several cameras carry MainCamera, the last one found is kept.
		foreach (Camera thisCamera in allCameras){
			if (thisCamera.gameObject.GetComponent<MainCamera>() != null){
				mainCamera = thisCamera;
			}
		}
		SettingsScript backupSettingsScript = FindObjectOfType<SettingsScript>();
		
		bgImage = GetComponentInChildren<Image>(true);
		text = GetComponentInChildren<Text>(true);
	}
	
	void Update(){
		if (isActive && thisNPC != null){
			// The anchor is the LookAtMe child's world position raised by heightbuffer (0.4
			// units), converted to screen pixels.
			transform.position = mainCamera.WorldToScreenPoint(new Vector3(thisNPC.GetComponentInChildren<LookAtMe>().transform.position.x, thisNPC.GetComponentInChildren<LookAtMe>().transform.position.y + (heightbuffer), thisNPC.GetComponentInChildren<LookAtMe>().transform.position.z));
			if (gameObject.GetComponentInChildren<Image>() != null){
				// The bubble is then lifted by half its child Image's height, so a 120-pixel-tall
				// bubble moves 60 pixels higher.
				gameObject.transform.position = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y + (gameObject.GetComponentInChildren<Image>().rectTransform.sizeDelta.y / 2));
			}
			bgImage.gameObject.transform.localScale = new Vector3(1, 1, 1);
			text.gameObject.transform.localScale = new Vector3(1, 1, 1);
			gameObject.transform.localScale = new Vector3(1, 1, 1);

			if (bubbleBorder != null){
				bubbleBorder.transform.position = gameObject.transform.position;
				bubbleBorder.GetComponent<Image>().rectTransform.sizeDelta = bgImage.rectTransform.sizeDelta;
			}
		} else if (!isActive && bubbleBorder != null){
			bubbleBorder.SetActive(false);
		}
	}
	public void DestroyOnLeave(){
		Destroy(bubbleBorder);
		Destroy(gameObject);
	}
	public void SetPosition(NPCtracker npcActor, bool isShouting){
		thisNPC = npcActor;
		isActive = isShouting;
		if (bubbleBorder != null){
			bubbleBorder.SetActive(isActive);
		}
	}
	public void SetBorder(GameObject thisBorder){
		bubbleBorder = thisBorder;
	}
	
	void OnEnable(){
		// Subscribing here and unsubscribing in OnDisable means a disabled or destroyed bubble
		// gets no scene-load callbacks.
		SceneManager.sceneLoaded += OnSceneLoaded;
	}
	void OnDisable(){
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}
	void OnSceneLoaded(Scene scene, LoadSceneMode mode){
		Destroy(bubbleBorder);
		Destroy(gameObject);
	}
}

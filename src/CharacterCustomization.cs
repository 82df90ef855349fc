/*
 * Tracks the player's outfit and drunkenness. Start resolves shared scene scripts, then collects
 * outfit objects under the player. SetClothes switches on only the outfit objects whose tag
 * matches the current outfit, both on the player and on the mannequin children of this object.
 * DrinkAlcohol adds to a countdown that Update lowers each frame, moving the camera through
 * smashed, drunk and sober states.
 */
using UnityEngine;


public class CharacterCustomization : MonoBehaviour
{
	public Color primaryColor;
	private GameObject top;
	private GameObject bottom;
	private GameObject manTop;
	private GameObject manBottom;
	public string characterName;
	[HideInInspector]
	public string characterColor;
	private bool isDressed;
	public EssentialItems essentials; 
	private string currentOutfit;
	public ClothesFinder[] mainClothes;
	public ClothesFinder[] mannequinClothes;
	private KnownFacts knownFacts;
	private JournalManager questLog;
	private PlayerFinder playerFinder;
	private CameraScript cameraScript;
	private bool hasFoundInv;
	public bool isDrunk;
	public float timeToSoberUp;

	/// <summary>
	/// FindScripts must run first, because FindClothes and DrunkBubbles both read playerFinder.
	/// </summary>
	void Start ()
	{
		characterColor = "#" + ColorUtility.ToHtmlStringRGB(primaryColor);   
		FindScripts ();
		FindClothes ();
		DrunkBubbles (false);
	}

	void Update ()
	{
		if (isDrunk) {
			timeToSoberUp -= Time.deltaTime;

			// If the camera is missing, this frame only looks it up, and its effect starts on the
			// next frame.
			if (cameraScript == null) {
				cameraScript = FindObjectOfType<CameraScript> ();
			} else {
				// Example: one dwarven ale from zero gives 40 s, so about 20 s smashed, then 20 s
				// drunk, then sober.
				if (timeToSoberUp > 20f) {
					cameraScript.GetSmashed ();
				} else if (timeToSoberUp > 0f) {
					cameraScript.GetDrunk ();
					print ("0");
				} else {
					// DrunkBubbles(false) clears isDrunk, so this branch runs once and the
					// countdown stops.
					cameraScript.GetSober ();
					DrunkBubbles (false);
				}
			}

		}
	}

	void FindScripts ()
	{
		essentials = FindObjectOfType<EssentialItems> ();  
		knownFacts = FindObjectOfType<KnownFacts> ();
		questLog = FindObjectOfType<JournalManager> ();
		playerFinder = FindObjectOfType<PlayerFinder> ();
		cameraScript = FindObjectOfType<CameraScript> ();
	}

	/// <summary>
	/// An outfit object is switched on only if its tag equals currentOutfit, so a null or unknown
	/// outfit hides all of them.
	/// </summary>
	public void SetClothes ()
	{        
		if (mainClothes.Length == 0)
			FindClothes ();

		foreach (ClothesFinder cfinder in mainClothes) {
			if (cfinder.myTag == currentOutfit)
				cfinder.gameObject.SetActive (true);
			else
				cfinder.gameObject.SetActive (false);	
		}  

		if (mannequinClothes.Length == 0)
			FindMannequinClothes ();
		
		foreach (ClothesFinder cfinder in mannequinClothes) {
			if (cfinder.myTag == currentOutfit)
				cfinder.gameObject.SetActive (true);
			else
				cfinder.gameObject.SetActive (false);
		}
	}

	public void SetInventoryClothes (string whichOne)
	{
		currentOutfit = whichOne;
		SetClothes ();

		// Wearing an outfit named in the current quests records it as a known fact and passes it
		// to the journal.
		if (questLog.currentQuests.Contains (whichOne)) {  
			knownFacts.setFact (whichOne, true);  
			questLog.SetNewQuest (whichOne, true);   
		}
	}

	public void FindClothes ()
	{
		if (playerFinder == null)
			FindScripts ();

		// The true argument includes inactive children, which matters because SetClothes
		// deactivates every outfit that is not worn.
		mainClothes = playerFinder.gameObject.GetComponentsInChildren<ClothesFinder> (true);
	}

	public void FindMannequinClothes ()
	{
		mannequinClothes = gameObject.GetComponentsInChildren<ClothesFinder> (true);
	}

	public void DrunkBubbles(bool trueFalse)
	{
		isDrunk = trueFalse;

		// Inactive objects are included so the hidden particle effect can be found again and
		// switched back on.
		playerFinder.gameObject.GetComponentInChildren<ParticleSystem> (true).gameObject.SetActive (isDrunk);
	}

	/// <summary>
	/// Drinks stack: each one adds to whatever time remains.
	/// </summary>
	public void DrinkAlcohol(bool isDwarvenAle)
	{
		if (isDwarvenAle) {
			timeToSoberUp += 40f;
		} else {
			timeToSoberUp += 20f;
		}


		DrunkBubbles (true);

	}

}

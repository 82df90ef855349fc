/*
 * Drives the settings menu's overview, general, audio, video and control panels. Each panel is
 * shown by a method that hides the others and then copies current values from SettingsScript,
 * AudioManager or QualitySettings into its widgets. UI callbacks write changes back to those
 * objects and usually ask SaveScript to store them. References to the other scripts are found by
 * FindScripts, which many methods call again when a cached reference is null. Rebinding a key
 * takes two steps: StartLookingForInputKey records the action, and Update waits for the next key
 * press and passes its name to SetInputButton or SetInputControlButton.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class SettingsMenuScript : MonoBehaviour {
	public GameObject overview;
	/// <summary>
	/// Display names indexed by hint level, so the hint slider must run from 0 to 2; level 1 shows
	/// Middle.
	/// </summary>
	public string[] hintTexts = new string[]{"Minimal","Middle","Full"};
	public GameObject generalSettings;
	public GameObject audioSettings;
	public GameObject videoSettings;
	public GameObject controlSettings;

	public Toggle clickInLoadingScreen;
	public Toggle clickToWalkOff;
	public Toggle cameraOneToOne;
	public Slider hintSlider;
	public Text hintNameText;
	public Slider fontSlider;
	public Text fontText;
	public Toggle fullscreenToggle;
	/// <summary>
	/// Screen.resolutions in reversed order; each index matches the same entry in resolutionsList.
	/// </summary>
	Resolution[] resolutions;

	public List<string> resolutionsList;
	Resolution currentResolution;
	public Text currentResolutionText;
	public Slider qualitySlider;
	string [] qualityNames;
	public Text qualityNameText;
	public Text vsyncNameText;
	public Slider vsyncSlider;
	/// <summary>
	/// Index of the shown mode in both resolutionsList and resolutions, moved by ChangeResolution.
	/// </summary>
	int currentResolutionNumber;

	public Toggle characterSpeak;
	public Slider masterAudioSlider;
	public Slider musicAudioSlider;
	public Slider sfxAudioSlider;
	public Slider ambienceAudioSlider;

	public GameObject controllerButton;
	public GameObject mouseKeySettings;
	public GameObject controllerSettings;
	public GameObject reassignPanel;
	public Text currentLanguageText;

	public Text journalInputText;
	public Text inventoryInputText;
	public Text mapInputText;
	public Text runInputText;
	public Text revealInputText;
	public Text quicksaveInputText;
	public Text journalControllerInputText;
	public Text inventoryControllerInputText;
	public Text runControllerInputText;
	public Text revealControllerInputText;
	public Text quicksaveControllerInputText;
	/// <summary>
	/// The six keyboard binding labels, filled by FindScripts and scanned by SetInputButton to
	/// blank duplicates.
	/// </summary>
	public List<Text> allComputerInputTexts;
	/// <summary>
	/// Maps a language code to its display name, built by GetLanguages.
	/// </summary>
	public Dictionary<string,string> allLanguages;

	SettingsScript settingsScript;
	AudioManager audioManager;
	GUIScript guiScript;
	SaveScript saveScript;
	VoiceOver voiceOver;
	JournalManager journalManager;
	/// <summary>
	/// While either flag is true, Update captures the next key press as a new binding.
	/// </summary>
	bool lookingForKeyInput;
	bool lookingForControllerInput;
	/// <summary>
	/// Action being rebound, such as journal or quicksave, as passed to StartLookingForInputKey.
	/// </summary>
	string currentLookingForInput;
	string currentLanguageName;


	/// <summary>
	/// resolutionsList is created here because GetResolutions clears it but never creates it.
	/// </summary>
	void Start(){
		resolutionsList = new List<string> ();
		FindScripts ();
		GetLanguages ();
		GetClickToWalkOff ();
		GetFontSize ();

	}
	void Update(){
		// Keeps the GUI flagged as having a menu open on every frame this menu is active.
		if(gameObject.activeSelf && guiScript != null){
			guiScript.menuOpen = true;
		}
		if(lookingForKeyInput || lookingForControllerInput){
			reassignPanel.SetActive (true);

			// Every KeyCode is polled each frame, and the first one found pressed ends the wait.
			foreach(KeyCode vKey in Enum.GetValues(typeof(KeyCode))){
				// Frames with a left click are skipped, so clicking on the menu, which also
				// reports KeyCode.Mouse0, binds nothing.
				if(Input.GetKeyDown(vKey) && !Input.GetMouseButtonDown(0)){
					// Escape still ends the wait below but binds nothing, so it acts as cancel.
					if(vKey != KeyCode.Escape){
						if(lookingForKeyInput){
							SetInputButton (vKey.ToString());
						}else{
							SetInputControlButton (vKey.ToString());
						}
					}
					lookingForKeyInput = false;
					lookingForControllerInput = false;
					reassignPanel.SetActive (false);
					break;
				}
			}				
		}
	}

	/// <summary>
	/// Parses the language list as "+code name" entries, as the data files write their entries:
	/// the two chars after a '+' form the code (a space among them is dropped), and the text up to
	/// the next '+' is its name. For example, "+enEnglish+frFrench" gives English to en and French
	/// to fr. Duplicate codes keep their first name.
	/// </summary>
	void GetLanguages(){
		allLanguages = new Dictionary<string, string>();
		allLanguages.Clear ();
		TextAsset decData = Resources.Load("Localization/available_languages") as TextAsset;
		int thisCounter = 0;
		int plusCounter = 0;
		string languageName = string.Empty;
		string languageCode = string.Empty;
		bool nextLanguage = false;
		foreach(char oneChar in decData.text){
			if(oneChar.ToString () == "+"){
				nextLanguage = true;
				// Text before the first '+' collects in languageName and is discarded here,
				// because plusCounter is still zero.
				if(plusCounter != 0 && !allLanguages.ContainsKey(languageCode)){
					allLanguages.Add (languageCode,languageName);				
				}
				plusCounter ++;
				languageName = string.Empty;
				languageCode = string.Empty;
				// A skipped space still uses up one of the two code positions, so the rest of the
				// code spills into the name.
				thisCounter = 0;
			}
			if(nextLanguage){
				if(oneChar.ToString () != "+" && oneChar.ToString () != " "){
					languageCode += oneChar.ToString ();
				}
				if(thisCounter >= 2){
					nextLanguage = false;
				}
			}else{
				languageName += oneChar.ToString ();
			}
			thisCounter ++;
		}

		// The last entry has no following '+' to flush it, so it is added here. Every character
		// after its code, line breaks included, ends up in its name.
		allLanguages.Add (languageCode,languageName);
	}

	/// <summary>
	/// Caches the scene's manager scripts and rebuilds the keyboard label list; later calls replace
	/// every cached reference.
	/// </summary>
	void FindScripts(){
		settingsScript = FindObjectOfType<SettingsScript> ();
		audioManager = FindObjectOfType<AudioManager> ();
		guiScript = FindObjectOfType<GUIScript> ();
		saveScript = FindObjectOfType<SaveScript> ();
		voiceOver = FindObjectOfType<VoiceOver> ();
		journalManager = FindObjectOfType<JournalManager> ();
		allComputerInputTexts = new List<Text> ();
		allComputerInputTexts.Add (journalInputText);
		allComputerInputTexts.Add (inventoryInputText);
		allComputerInputTexts.Add (mapInputText);
		allComputerInputTexts.Add (runInputText);
		allComputerInputTexts.Add (revealInputText);
		allComputerInputTexts.Add (quicksaveInputText);
	}

	public void CloseSettings(){
		// On the main menu, closing is left to MainMenuScript; elsewhere the GUI is closed and
		// this settings object is destroyed.
		if(SceneManager.GetActiveScene ().name == "main-menu"){
			FindObjectOfType<MainMenuScript> ().SettingsClose();
		}else{
			guiScript.CloseAll ();
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Resets the menu to its overview with every sub-panel hidden.
	/// </summary>
	public void OpenSettings(){
		overview.SetActive (true);
		generalSettings.SetActive (false);
		audioSettings.SetActive (false);
		videoSettings.SetActive (false);
		controlSettings.SetActive (false);
		if(settingsScript == null){
			FindScripts ();
		}
		// Controller settings are not offered on mobile builds.
		if(settingsScript.isMobileBuild){
			controllerButton.SetActive (false);
		}else{
			controllerButton.SetActive (true);
		}
	}
		
	/// <summary>
	/// Shows the general panel and fills its hint, loading-click and camera widgets from
	/// settingsScript.
	/// </summary>
	public void GeneralSettings(){
		overview.SetActive (false);
		generalSettings.SetActive (true);
		audioSettings.SetActive (false);
		videoSettings.SetActive (false);
		controlSettings.SetActive (false);
		GetHintLevel ();
		GetClickInLoading ();
		GetCameraOneToOne ();
	}
		
	public void GetHintLevel(){
		hintSlider.value = settingsScript.hintLevel;
		// The float slider value is truncated to pick the name, so a value of 2 gives Full.
		hintNameText.text = hintTexts[(int)hintSlider.value];
	}

	public void SetHintLevel(){
		hintNameText.text = hintTexts [(int)hintSlider.value];
		if(settingsScript == null || journalManager == null){
			FindScripts ();
		}
		settingsScript.SetHintLevel ((int)hintSlider.value);
		// Quests are added again after the hint level changes.
		journalManager.AddQuests ();
		// The hint level is saved together with vsync in one call.
		saveScript.SaveVsyncAndHints ();
		if(SceneManager.GetActiveScene ().name != "main-menu"){
			// Outside the main menu, each OnOffAtScenelaunch with a nonzero clueLevelThatSetsMeOff
			// runs SetMeOnOff again under the new level.
			OnOffAtScenelaunch[] onOffscripts = FindObjectsOfType<OnOffAtScenelaunch> ();
			foreach(OnOffAtScenelaunch onOffscript in onOffscripts){
				if(onOffscript.clueLevelThatSetsMeOff != 0){
					onOffscript.SetMeOnOff ();
				}
			}
		}
	}

	/// <summary>
	/// Each Get/Set pair here copies a settingsScript value into its widget when the panel opens,
	/// and writes the widget back when the player changes it.
	/// </summary>
	void GetClickInLoading(){
		if(settingsScript == null){
			FindScripts ();
		}
		clickInLoadingScreen.isOn = settingsScript.clickReqInLoading;
	}

	public void SetClickInLoading(){
		if(settingsScript == null){
			FindScripts ();
		}
		settingsScript.SetClickRequiredInLoading (clickInLoadingScreen.isOn);
		// Click-in-loading, camera and character-talk settings all share SaveTC.
		saveScript.SaveTC ();
	}

	void GetCameraOneToOne(){
		if(settingsScript == null){
			FindScripts ();
		}
		cameraOneToOne.isOn = settingsScript.cameraOneToOne;
	}

	public void SetCameraOneToOne(){
		if(settingsScript == null){
			FindScripts ();
		}
		settingsScript.SetCameraOneToOne (cameraOneToOne.isOn);
		saveScript.SaveTC ();
	}

	public void GetClickToWalkOff(){
		if(settingsScript == null){
			FindScripts ();
		}
		clickToWalkOff.isOn = settingsScript.clickToWalkOff;
	}

	public void SetClickToWalkOff(){
		if(settingsScript == null){
			FindScripts ();
		}
		settingsScript.SetClickToWalkOff (clickToWalkOff.isOn);
		// Click-to-walk-off is saved together with font size.
		saveScript.SaveFontSizeAndClick ();
	}

	public void GetFontSize(){
		if(settingsScript == null){
			FindScripts ();
		}
		fontSlider.value = settingsScript.fontSize;
	}

	public void SetFontSize(){
		fontText.text = fontSlider.value.ToString ();
		if(settingsScript == null || journalManager == null){
			FindScripts ();
		}
		settingsScript.SetFontSize ((int)fontSlider.value);
		saveScript.SaveFontSizeAndClick ();
		// Inactive children are included, so hidden panels are resized too.
		Text[] childTexts = gameObject.GetComponentsInChildren<Text> (true);
		foreach (Text childText in childTexts) {
			if (childText.gameObject.tag == "fontSizeAffected") {
				childText.fontSize = settingsScript.fontSize;
				// Boxes shorter than twice the font size grow to four times it: at size 30, a box
				// 50 high becomes 120 high. PuzzleChoice texts keep their height.
				if (childText.rectTransform.sizeDelta.y < settingsScript.fontSize*2 && childText.gameObject.name != ("PuzzleChoice")) {
					childText.rectTransform.sizeDelta = new Vector2 (childText.rectTransform.sizeDelta.x, settingsScript.fontSize * 4);
				}
			}
		}
	}

	public void AudioSettings(){
		overview.SetActive (false);
		generalSettings.SetActive (false);
		audioSettings.SetActive (true);
		videoSettings.SetActive (false);
		controlSettings.SetActive (false);
		GetAudioSettings ();
		// Languages are read again each time the audio panel opens, before the current name is
		// shown.
		GetLanguages ();
		SetLanguageOptions ();
		GetCharacterTalk ();
	}

	void GetCharacterTalk(){
		characterSpeak.isOn = settingsScript.charactersShouldTalk;
	}

	public void SetCharacterTalk(){
		if(settingsScript == null){
			FindScripts ();
		}
		settingsScript.SetCharactersShouldTalk (characterSpeak.isOn);
		saveScript.SaveTC ();
		if(characterSpeak.isOn){
			// When the option is turned on, a sample voice line is played on the general SFX
			// source.
			StartCoroutine (voiceOver.PlayVOenviromnemtal ("Dwarf_F", audioManager.generalSFXSource, 10));
		}
	}

	void SetLanguageOptions(){
		if(settingsScript == null){
			FindScripts ();
		}
		currentLanguageName = string.Empty;
		// If the current code is not in the table, TryGetValue leaves currentLanguageName null.
		allLanguages.TryGetValue (settingsScript.currentLanguage, out currentLanguageName);
		currentLanguageText.text = currentLanguageName;
	}

	public void ChangeLanguage(bool increaseDecrease){
		// Finds the shown name's position in dictionary order. If it is not found, the position
		// ends at Count, and both directions below then wrap to a valid entry.
		int currentKeyNumber = 0;
		foreach(KeyValuePair<string,string> language in allLanguages){
			if(language.Value == currentLanguageName){
				break;
			}
			currentKeyNumber ++;
		}
		// Steps with wrap-around: with three languages, forward from position 2 goes to 0, and
		// back from 0 goes to 2.
		if(increaseDecrease){
			if(currentKeyNumber +1 < allLanguages.Count){
				currentKeyNumber ++;
			}else{
				currentKeyNumber = 0;
			}
		}else{
			if(currentKeyNumber > 0){
				currentKeyNumber --;
			}else{
				currentKeyNumber = allLanguages.Count-1;
			}
		}
		int checkKeyNumber = 0;
		// A second pass in the same order turns the new position back into a code, which
		// SettingsScript applies before the label is refreshed.
		foreach(KeyValuePair<string,string> language in allLanguages){
			if(checkKeyNumber == currentKeyNumber){
				currentLanguageName = language.Value;
				settingsScript.ChangeLanguage (language.Key);
				break;
			}
			checkKeyNumber++;
		}	
		SetLanguageOptions ();
	}
	/// <summary>
	/// Shows the video panel and loads the fullscreen, resolution, quality and vsync values.
	/// </summary>
	public void VideoSettings(){
		overview.SetActive (false);
		generalSettings.SetActive (false);
		audioSettings.SetActive (false);
		videoSettings.SetActive (true);
		controlSettings.SetActive (false);
		GetGraphicsSettings ();
		GetVsync ();
	}
	public void ControlSettings(){
		overview.SetActive (false);
		generalSettings.SetActive (false);
		audioSettings.SetActive (false);
		videoSettings.SetActive (false);
		controlSettings.SetActive (true);

		if(settingsScript == null){
			FindScripts ();
		}

		// Console builds open on the controller bindings; other builds open on keyboard and mouse.
		if(settingsScript.isConsoleBuild){
			ControllerPanel ();
		}else{
			MouseKeyPanel ();
		}

		// Hides any rebind prompt left showing.
		reassignPanel.SetActive (false);
	}

	public void SetFullscreen(){
		if(settingsScript == null){
			FindScripts ();
		}
		settingsScript.SetFullScreen (fullscreenToggle.isOn);
		// Reads the mode list again and re-applies the current resolution with the new fullscreen
		// state.
		GetResolutions ();
	}
	void GetGraphicsSettings(){
		fullscreenToggle.isOn = Screen.fullScreen;
		GetResolutions ();
		// Mobile builds are forced to quality level 1, the slider is left alone, and
		// SetQualityTextName shows no name.
		if(!settingsScript.isMobileBuild){
			qualitySlider.value = QualitySettings.GetQualityLevel ();
		}else{
			settingsScript.SetQuality (1);
		}
		SetQualityTextName ();
	}

	public void QualityChange(){
		if(settingsScript == null){
			FindScripts ();
		}
		int newQualityNumber = (int)qualitySlider.value;
		settingsScript.SetQuality (newQualityNumber);
		SetQualityTextName ();
print ("Changing quality");
	}
	public void SetQualityTextName(){
		if(!settingsScript.isMobileBuild){
			qualityNames = QualitySettings.names;
			int nameNumber = (int)qualitySlider.value;
			// The slider value is used directly as an index into QualitySettings.names, so the
			// slider's range must match the defined levels.
			qualityNameText.text = qualityNames [nameNumber];
		}
	}
		
	void GetResolutions(){
		// Does nothing when there is no resolution label.
		if(currentResolutionText != null){
			resolutionsList.Clear ();
			resolutions = Screen.resolutions;
			// Reversed in place; from here on, resolutions and resolutionsList share indexes.
			Array.Reverse (resolutions);
			foreach (Resolution res in resolutions) {
				resolutionsList.Add (res.ToString ());
			}
			// The current mode is found by matching its ToString text against the list, so it must
			// be one of the listed modes.
			currentResolutionText.text = Screen.currentResolution.ToString ();
			currentResolution = resolutions [resolutionsList.IndexOf (currentResolutionText.text)];
			currentResolutionNumber = resolutionsList.IndexOf (currentResolutionText.text);
			// The found mode is applied at once with the fullscreen toggle's state.
			SetResolution ();
		}
	}

	public void SetResolution(){
		if(settingsScript == null){
			FindScripts ();
		}
		settingsScript.SetResolution (currentResolution, fullscreenToggle.isOn);
	}

	/// <summary>
	/// Moves through the list with wrap-around; only the label and currentResolution change until
	/// ApplyResolution is called.
	/// </summary>
	public void ChangeResolution(bool increaseDecrease){
		if(increaseDecrease){
			if(currentResolutionNumber +1 < resolutionsList.Count){
				currentResolutionNumber ++;
			}else{
				currentResolutionNumber = 0;
			}
		}else{
			if(currentResolutionNumber > 0){
				currentResolutionNumber --;
			}else{
				currentResolutionNumber = resolutionsList.Count-1;
			}
		}
		currentResolutionText.text = resolutionsList[currentResolutionNumber];
		currentResolution = resolutions [currentResolutionNumber];		
	}

	public void ApplyResolution(){
		Screen.SetResolution (currentResolution.width, currentResolution.height, fullscreenToggle.isOn);
	}

	void GetVsync(){
		vsyncSlider.value = QualitySettings.vSyncCount;
		// vSyncCount is the number of vertical blanks waited per frame, with 0 meaning off.
		vsyncNameText.text = vsyncSlider.value.ToString ();
	}

	public void VsyncChange(){
		if(settingsScript == null){
			FindScripts ();
		}
		int newVsyncValue = (int)vsyncSlider.value;
		settingsScript.SetVsync (newVsyncValue);
		saveScript.SaveVsyncAndHints ();
	}

	/// <summary>
	/// Updates only the label and leaves the vsync setting to VsyncChange.
	/// </summary>
	public void SetVsyncText(){
		int newVsyncValue = (int)vsyncSlider.value;
		vsyncNameText.text = newVsyncValue.ToString ();
	}
	void GetAudioSettings(){
		if(audioManager == null){
			FindScripts ();
		}
		masterAudioSlider.value = audioManager.masterVolume;
		musicAudioSlider.value = audioManager.musicVolume;
		sfxAudioSlider.value = audioManager.sfxVolume;
		ambienceAudioSlider.value = audioManager.ambienceVolume;
	}

	public void SetMasterVolume(){
		if(audioManager == null){
			FindScripts ();
		}
		audioManager.SetMasterVolume (masterAudioSlider.value);
	}

	public void SetMusicVolume(){
		if(audioManager == null){
			FindScripts ();
		}
		audioManager.SetMusicVolume (musicAudioSlider.value);
	}

	public void SetSFXVolume(){
		if(audioManager == null){
			FindScripts ();
		}
		audioManager.SetSFXVolume (sfxAudioSlider.value);
		// A sample sound is played at the new level.
		audioManager.PlaySFXOnce ("coins");
	}

	public void SetAmbienceVolume(){
		if(audioManager == null){
			FindScripts ();
		}
		audioManager.SetAmbienceVolume (ambienceAudioSlider.value);
		// Played on the ambience channel so the new ambience volume is heard.
		audioManager.PlaySFXOnceAsAmbience ("chicken");
	}

//CONTROLS SETTINGS####################

	public void MouseKeyPanel(){
		mouseKeySettings.SetActive (true);
		controllerSettings.SetActive (false);
		GetCurrentInputs ();
	}
	/// <summary>
	/// Both panel methods refresh every label, keyboard and controller alike.
	/// </summary>
	public void ControllerPanel(){
		mouseKeySettings.SetActive (false);
		controllerSettings.SetActive (true);
		GetCurrentInputs ();
	}
		

	void GetCurrentInputs(){
		if(settingsScript == null || saveScript == null){
			FindScripts ();
		}
		// Saved bindings are loaded through SaveScript before each key name is copied into its
		// label. The map action has no controller label.
		saveScript.LoadKeyBindings ();
		journalInputText.text = settingsScript.keyMouseJournalKey.ToString ();
		inventoryInputText.text = settingsScript.keyMouseInventoryKey.ToString ();
		mapInputText.text = settingsScript.keyMouseMapKey.ToString ();
		runInputText.text = settingsScript.keyMouseRunKey.ToString ();
		revealInputText.text = settingsScript.keyMouseRevealKey.ToString ();
		quicksaveInputText.text = settingsScript.keyMouseQuicksaveKey.ToString ();
		journalControllerInputText.text = settingsScript.consoleJournalKey.ToString ();
		inventoryControllerInputText.text = settingsScript.consoleInventoryKey.ToString ();
		runControllerInputText.text = settingsScript.consoleRunKey.ToString ();
		revealControllerInputText.text = settingsScript.consoleRevealKey.ToString ();
		quicksaveControllerInputText.text = settingsScript.consoleQuicksaveKey.ToString ();

	}

	/// <summary>
	/// Starts keyboard rebinding only; Update finishes it on the next key press.
	/// </summary>
	public void StartLookingForInputKey(string whichInput){
		lookingForKeyInput = true;
		currentLookingForInput = whichInput;
	}

	void SetInputButton(string whichInputButton){
		string thisButton = string.Empty;
		if(whichInputButton != string.Empty){
			if(settingsScript == null){
				FindScripts ();
			}
			// The name came from KeyCode.ToString in Update, so parsing it gives back the pressed
			// key.
			KeyCode whichKeyCode = (KeyCode)Enum.Parse (typeof(KeyCode), whichInputButton);

			if(currentLookingForInput == "journal"){
				journalInputText.text = whichInputButton;
				settingsScript.keyMouseJournalKey = whichKeyCode;
				// The label's object name identifies it in the duplicate scan below.
				thisButton = journalInputText.name;
			}else if(currentLookingForInput == "inventory"){
				inventoryInputText.text = whichInputButton;
				settingsScript.keyMouseInventoryKey = whichKeyCode;
				thisButton = inventoryInputText.name;
			}else if(currentLookingForInput == "map"){
				mapInputText.text = whichInputButton;
				settingsScript.keyMouseMapKey = whichKeyCode;
				thisButton = mapInputText.name;
			}else if(currentLookingForInput == "run"){
				runInputText.text = whichInputButton;
				settingsScript.keyMouseRunKey = whichKeyCode;
				thisButton = runInputText.name;
			}else if(currentLookingForInput == "reveal"){
				revealInputText.text = whichInputButton;
				settingsScript.keyMouseRevealKey = whichKeyCode;
				thisButton = revealInputText.name;
			}else if(currentLookingForInput == "quicksave"){
				quicksaveInputText.text = whichInputButton;
				settingsScript.keyMouseQuicksaveKey = whichKeyCode;
				thisButton = quicksaveInputText.name;
			}
			// Any other keyboard label showing the same key is blanked. Only the label changes;
			// the other action's KeyCode in settingsScript stays as it was.
			foreach(Text allComputerInputText in allComputerInputTexts){
				if(allComputerInputText.text == whichInputButton && thisButton != allComputerInputText.name){
					allComputerInputText.text = string.Empty; 
				}
			}
			SaveKeyBindings ();
		}
	}

	/// <summary>
	/// Controller counterpart of SetInputButton, without a map action or duplicate blanking.
	/// </summary>
	void SetInputControlButton(string whichInputButton){
		if(whichInputButton != string.Empty){
			if(settingsScript == null){
				FindScripts ();
			}
			KeyCode whichKeyCode = (KeyCode)Enum.Parse (typeof(KeyCode), whichInputButton);
			if(currentLookingForInput == "journal"){
				journalControllerInputText.text = whichInputButton;
				settingsScript.consoleJournalKey = whichKeyCode;
			}else if(currentLookingForInput == "inventory"){
				inventoryControllerInputText.text = whichInputButton;
				settingsScript.consoleInventoryKey = whichKeyCode;
			}else if(currentLookingForInput == "run"){
				runControllerInputText.text = whichInputButton;
				settingsScript.consoleRunKey = whichKeyCode;
			}else if(currentLookingForInput == "reveal"){
				revealControllerInputText.text = whichInputButton;
				settingsScript.consoleRevealKey = whichKeyCode;
			}else if(currentLookingForInput == "quicksave"){
				quicksaveControllerInputText.text = whichInputButton;
				settingsScript.consoleQuicksaveKey = whichKeyCode;
			}
			SaveKeyBindings ();
		}
	}

	/// <summary>
	/// Stores all bindings through SaveScript after any single change.
	/// </summary>
	void SaveKeyBindings(){
		if(saveScript == null){
			FindScripts ();
		}
		saveScript.SaveKeyBindings ();
	}

}

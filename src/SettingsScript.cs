/*
 * Holds the game's global settings: build-type flags, key bindings, font size, language, quality,
 * vsync, hint level and option toggles, which the settings menu reads and changes. Most setters
 * only store a value. Some also apply it to Unity's Screen or QualitySettings, or push it to other
 * scripts found in the scene. Start detects the build type from the platform unless
 * isConferenceBuild is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SettingsScript : MonoBehaviour {
	public string currentLanguage;
	public bool isConferenceBuild;
	public bool isSteamBuild;
	public bool isOSXBuild;
	public bool isMobileBuild;
	public bool isConsoleBuild;
	/// <summary>
	/// Default menu and overlay keys for keyboard and for controller.
	/// </summary>
	public KeyCode keyMouseMenuKey = KeyCode.Escape;
	public KeyCode keyMouseOverlayToggleKey = KeyCode.F1;
	public KeyCode consoleMenuKey = KeyCode.JoystickButton0;
	public KeyCode consoleOverlayToggleKey = KeyCode.JoystickButton6;
	Vector3 previousMousePosition;

	public KeyCode keyMouseMapKey;
	public KeyCode keyMouseJournalKey;
	public KeyCode keyMouseInventoryKey;
	public KeyCode keyMouseRunKey;
	public KeyCode keyMouseRevealKey;
	public KeyCode keyMouseQuicksaveKey;
	public KeyCode consoleJournalKey;
	public KeyCode consoleInventoryKey;
	public KeyCode consoleRunKey;
	public KeyCode consoleRevealKey;
	public KeyCode consoleQuicksaveKey;

	public int fontSize = 30;
	/// <summary>
	/// Created empty in Start, after SetBuildType has run.
	/// </summary>
	public Dictionary<KeyCode,KeyCode> keyMouseKeyCodes;
	public bool charactersShouldTalk;
	public bool clickReqInLoading;
	public bool clickToWalkOff;

	public int qualityLevel;
	public int vsyncLevel;
	public int hintLevel;
	public bool cameraOneToOne;



	void Start(){
		SetBuildType ();
		keyMouseKeyCodes = new Dictionary<KeyCode, KeyCode> ();
	}
	public void SetBuildType(){
		// The conference flag overrides platform detection. Every branch sets all four build
		// flags, and isSteamBuild ends false in each one.
		if(isConferenceBuild){
			SetMobileBuild (false);
			SetSteamBuild (false);
			SetConsoseBuild (false);
			SetOSXBuild (false);
		}else if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer){
			SetMobileBuild (false);
			SetSteamBuild (false);
			SetConsoseBuild (false);
			SetOSXBuild (false);
		}else if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor){
			SetMobileBuild (false);
			SetSteamBuild (false);
			SetConsoseBuild (false);
			SetOSXBuild (true);
		}else if(Application.platform == RuntimePlatform.PS4 || Application.platform == RuntimePlatform.Switch || Application.platform == RuntimePlatform.XboxOne){
			SetMobileBuild (false);
			SetSteamBuild (false);
			SetConsoseBuild (true);
			SetOSXBuild (false);
		}else if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			SetMobileBuild (true);
			SetConsoseBuild (false);
			SetSteamBuild (false);
			SetOSXBuild (false);
		}else{
			SetMobileBuild (false);
			SetSteamBuild (false);
			SetConsoseBuild (false);
			SetOSXBuild (false);
		}
	}
		
	void SetMobileBuild(bool truefalse){
		isMobileBuild = truefalse;
		// InteractScript keeps its own copy of the mobile flag.
		FindObjectOfType<InteractScript> ().isMobileBuild = truefalse;
	}
	void SetOSXBuild(bool truefalse){
		isOSXBuild = truefalse;
	}

	void SetSteamBuild(bool truefalse){
		isSteamBuild = truefalse;
	}

	public void SetConsoseBuild(bool truefalse){
		isConsoleBuild = truefalse;
		// Console mode switches GUIScript's menu and console buttons and hides the mouse cursor.
		FindObjectOfType<GUIScript> ().AllMenuButtons (truefalse);
		FindObjectOfType<GUIScript> ().ConsoleButtonsOnOff (truefalse);
		Cursor.visible = !truefalse;
	}
	public void SetFullScreen(bool onOff){
		Screen.fullScreen = onOff;
	}

	public void SetResolution(Resolution whichResolution, bool fullScreen){
		Screen.SetResolution (whichResolution.width, whichResolution.height, fullScreen);
	}

	public void SetQuality(int thisQuality){
		// The level is an index into QualitySettings.names.
		QualitySettings.SetQualityLevel (thisQuality);
		qualityLevel = thisQuality;
	}

	public void SetVsync(int thisVsync){
		
		// 0 turns vsync off; 1 or more waits that many vertical blanks per frame.
		QualitySettings.vSyncCount = thisVsync;
		vsyncLevel = thisVsync;
	}

	public void SetHintLevel(int thisHintLevel){
		hintLevel = thisHintLevel;
	}

	public void SetFontSize(int thisFontSize){
		fontSize = thisFontSize;
		SetAllFontSizes ();
	}
	/// <summary>
	/// Uses the same sizing rule as the menu over this object's own children, inactive ones
	/// included: below twice the size, the height becomes four times it, so at size 20 a box 30
	/// high becomes 80 high. PuzzleChoice texts are not excepted here.
	/// </summary>
	public void SetAllFontSizes(){
		Text[] allTexts = gameObject.GetComponentsInChildren<Text> (true);
		foreach (Text text in allTexts) {
			if (text.gameObject.tag == "fontSizeAffected") {
				text.fontSize = fontSize;
				if (text.rectTransform.sizeDelta.y < fontSize*2) {
					text.rectTransform.sizeDelta = new Vector2 (text.rectTransform.sizeDelta.x, fontSize * 4);
				}
			}
		}
	}
	public void ChangeLanguage(string whichLanguage){
		// The code is stored first; then the journal, inventory, GUI and every NPCtracker are
		// asked to refresh.
		currentLanguage = whichLanguage;
		FindObjectOfType<JournalManager>().AddQuests ();
		FindObjectOfType<InventoryScript> ().GetAllItems ();
		FindObjectOfType<GUIScript> ().ChangeGUILanguage ();
		NPCtracker[] npcs = FindObjectsOfType<NPCtracker> ();
		foreach(NPCtracker npc in npcs){
			npc.SetDialog ();
		}
	}

	public void SetCharactersShouldTalk(bool truefalse){
		charactersShouldTalk = truefalse;
	}

	public void SetClickRequiredInLoading(bool truefalse){
		clickReqInLoading = truefalse;
	}
	public void SetClickToWalkOff(bool truefalse){
		clickToWalkOff = truefalse;
	}
	public void SetCameraOneToOne(bool truefalse){
		cameraOneToOne = truefalse;
	}

}

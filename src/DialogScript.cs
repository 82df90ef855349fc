using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Ink.Runtime;


///THIS SCRIPT IS THE SOURCE OF DIALOGUE.
public class DialogScript : MonoBehaviour
{
    ///SETTING UP VARIABLES

    #region InitializedVariables
    //is this the new UI? (tik box)
    public bool useNewUI;
    public GameObject newDialogueUI;
    public GameObject newDialogueUILower;
    public GameObject newDialogueDialogueBoxOpp;
    public GameObject newDialogueDialogueBoxProt;
    public Image newOpponentFrame;
    public Image[] newOpponentCorners;
    public GameObject newLeaveDialogueButton;
    public GameObject newIShoudGoButton;
    public Vector3 npcCameraPlacement = new Vector3(0f, 0.5f, -0.4f);
    private GUIStyle style = new GUIStyle();
    public GameObject opponentBubbleGameObject;
    public GameObject protagonistBubbleGameObject;
    public Camera NPCFaceCam;
    public Text opponentBubble;
    public Text protagonistBubble; 
    public Text opponentName;
    public Text protagonistName;
    public GameObject newTopicButton;
    public Image lowerNewUIPart;
    public float buttonHeight;
    private float heightbuffer = 0.4f;
    public float topicButtonHeightBuffer = 100f;

	//camera
    private Camera mainCamera;
    //are we in conversation?
    public bool isInDialog;
	//which character am I talking to
    private GameObject player;
    private string protName;
    private string NPCdescription;
    [HideInInspector]public GameObject currentNPC;
    public NPCtracker currentNPCTracker;
    private Animator protagonistAnimator;
    private Animator currentNPCAnimator;
    private string currentNPCname;
    private Quaternion NPCStartRotation;

	//all avalible choices
    private Dictionary<int, string> allOptions;
	//the place in the dialogue
    private Story currentDialog;
    private string currentLine;
    private int place;
    private string protLine;
    private string npcLine;
    private bool isProtlLine;
    private bool viewTopics;
    private bool isGreeting;
    private int thisChoice;
    private string currentText;
	//dialogue choice button
    public GameObject topicButton;
    public GameObject[] topicButtons;
    private int counter;
    private bool timeToExit;
    private bool hasExited;
    private float waitToExitTime;
    public float dialogProtTextFadeInTime;
    public float dialogOppTextFadeInTime;
    private float dialogOppTextFadeInTimeCurrent;
    public float dialogOptionFadeInTime;
    private float dialogOptionCount;
    private bool showDialogOptions;
    public Dictionary<string, string> savedDialogState;

    //make buttons and lines appear in correct places
    private bool lastWasBig;
    private bool lastWasFirst;
    private GameObject previousButton;
    private float waitAfterButtonDown;
    private bool okToButton;
    public GameObject GUI;
    public GameObject speechBubble;
    private GameObject currentSpeechBubble;
    public GameObject walkStopper;
    public float waitBetweenButtons;
    private bool isNPCLine;
    private GameObject currentSpeaker;
    private bool goToOppLine;
    private int NPCnoOfWords;
    private bool firstButton;
    private bool okPressNumber;
    private InventoryScript inventoryScript;
    public GameObject bubbleBorder;
    private GameObject currentBubbleBorder;
    public GameObject optionsBorder;
    private GameObject currentOptionsBorder;
    private float totalButtonHeight;


    //The bit that take visual element (animators and sprites) and backend stuff together
    private KnownFacts knownFacts;
    private JournalManager questLog;
    private SettingsScript settingsScript;
    private SaveScript saveScript;
    private int selectedButton;
    private bool waitForConsoleButtonInput;
    private float consoleButtonWaitTime;
    private CameraScript cameraScript;
    private MoveScript moveScript;
    private DLCTracker dlcTracker;
    private GUIScript guiscript;
    private EssentialItems essential;
    private TravelMapScript travelMap;
    private CompanionTracker companionTracker;
    private AudioManager audioManager;
    private AnalyticsScript analyticsScript;
    private AchievementScript achievementScript;
    private VoiceOver voiceOver;
    private CharacterCustomization charCustom;

    //lines said per NPC, and localized descriptions for NPCs whose name we don't know
    public Dictionary<string, string> saidLinesPerNPC;
    private Dictionary<string, int> noOfLinesPerNPC;
    public Dictionary<string, string> descriptionsForNPCs;
    //whether we need to leave or not
    public bool exitDialogueNow;
    //if we should open a vendor window after dialogue is done
    private bool openVendor;
    //has placed the first dialogue option button
    private bool hasPlacedFirstButton;
    //animator for the collider that stops you from walking
    public Animator dialogWalkStopperArt;
    //has just dismissed a companion, to check at start of dialogue that it works.
    public bool hasJustDismissedCompanion;
    //whether dialogue should exit now
    public bool isExiting;
    public bool hidingDialogueItems;
    private GameObject playerObject;
    private bool didJustClothesComment;
    private bool setEndPopupOn;
    private int lineNo;
    private bool placingButtons;
    private int numberOfChoices;
    private bool walkOffAfterDialogueEnds;
    //end of variables
    #endregion

    ///STARTING FUNCTIONS

    private void Start()
    {
        //initialize dialogue on start only when we're not in the menu
        if (SceneManager.GetActiveScene().name != "main-menu")
        {
            Initialize();
        }
        style.richText = true;

        SetProtName();
        savedDialogState = new Dictionary<string, string>();
        saidLinesPerNPC = new Dictionary<string, string>();
        noOfLinesPerNPC = new Dictionary<string, int>();
        descriptionsForNPCs = new Dictionary<string, string>();
        walkStopper.SetActive(false);
        //find scripts so errors don't occur later
        FindScripts();
        FindNPCDescriptions();
        topicButton.SetActive(false);
        newDialogueUI.SetActive(false);
    }

    //find all scripts for try and save errors later
    private void FindScripts()
	{
        knownFacts = FindObjectOfType<KnownFacts>();
        questLog = FindObjectOfType<JournalManager>();
        settingsScript = FindObjectOfType<SettingsScript>();
        cameraScript = FindObjectOfType<CameraScript>();
        moveScript = FindObjectOfType<MoveScript>();
        dlcTracker = FindObjectOfType<DLCTracker>();
        guiscript = FindObjectOfType<GUIScript>();
        saveScript = FindObjectOfType<SaveScript>();
        travelMap = FindObjectOfType<TravelMapScript>();
        essential = FindObjectOfType<EssentialItems>();
        companionTracker = FindObjectOfType<CompanionTracker>();
        audioManager = FindObjectOfType<AudioManager>();
        analyticsScript = FindObjectOfType<AnalyticsScript>();
        voiceOver = FindObjectOfType<VoiceOver>();
        achievementScript = FindObjectOfType<AchievementScript>();
        charCustom = FindObjectOfType<CharacterCustomization>();
    }

    //update also takes care of speechbubble placement etc
    private void Update()
    {
        //make dialog options appear:
        if (isNPCLine && !showDialogOptions)
        {
			//counter that makes sure options aren't shown too early
            dialogOptionCount += Time.deltaTime;
            // Options appear after dialogOptionFadeInTime seconds, or sooner on a click.
            if (dialogOptionCount >= dialogOptionFadeInTime || Input.GetMouseButtonDown(0))
            {
                showDialogOptions = true;
                dialogOptionCount = 0f;
            }
		//counter that makes the next line appear if the player doesn't make a choice themselves (or just clicks)
        } else if (((!isNPCLine && !isGreeting && isInDialog) || (!isNPCLine && hasExited)))
        {
            dialogOppTextFadeInTimeCurrent += Time.deltaTime;
            // The 0.2 second floor keeps the click that picked an option from also skipping the
            // player's line straight away.
            if ((dialogOppTextFadeInTimeCurrent > 0.2f && Input.GetMouseButtonDown(0)) || dialogOppTextFadeInTimeCurrent > dialogOppTextFadeInTime)
            {
                goToOppLine = true;
                dialogOppTextFadeInTimeCurrent = 0f;
            }
        }

        //make sure speech bubble is on the correct place (not on the edges of the screen)
        if (currentSpeechBubble != null && mainCamera != null && currentSpeaker != null)
        {
            if (hidingDialogueItems)
            {
                // The bubble is parked far off screen instead of being deactivated, so it keeps
                // its state until it is shown again.
                currentSpeechBubble.transform.position = new Vector2(9999999f, 9999999f);

            }
            else
            {
                StandardPlacement();
                //move dialogue bubble above, if it's overlapping with the answer options
                if (topicButtons[0] != null && hasPlacedFirstButton)
                {
                    //if we have only one very long option, do a last, emergency check to make sure options are seen above bubble
                    if (topicButtons[0].transform.position.y > 9999)
                    {
                        MakeSureAllOptionsSeen();
                    }
                    // If the bubble's lower edge, taken as 1.2 times its height below its centre,
                    // falls under the first option, the bubble is moved to sit one bubble height
                    // plus 20 px above that option.
                    if ((currentSpeechBubble.transform.position.y - (currentSpeechBubble.GetComponentInChildren<Image>().rectTransform.sizeDelta.y * 1.2f)) < topicButtons[0].transform.position.y + topicButtons[0].transform.localScale.y)
                    {
                        currentSpeechBubble.transform.position = new Vector2(currentSpeechBubble.transform.position.x, topicButtons[0].transform.position.y + currentSpeechBubble.GetComponentInChildren<Image>().rectTransform.sizeDelta.y + 20f);
                    }
                }
            }
			//keep the border the same size and place as the bubble
            if (currentBubbleBorder != null)
            {
                // Copied every frame because the bubble's size can change while its text is shown.
                currentBubbleBorder.GetComponent<Image>().rectTransform.sizeDelta = currentSpeechBubble.GetComponentInChildren<Image>().rectTransform.sizeDelta;
                currentBubbleBorder.GetComponent<Image>().transform.localPosition = new Vector2(0, 0);   //fixes the vector3 to 0,0,0 - not ideal, but still we're fine
                currentBubbleBorder.GetComponent<BorderScript>().myBubble = currentSpeechBubble;
            }

        }
        //keyboard controls
        if (!settingsScript.isMobileBuild && !settingsScript.isConsoleBuild && isInDialog)
        {
            if (!okToButton)
            {
                // Counts up to one second after a number key is pressed. The timer restarts after
                // every press.
                waitAfterButtonDown += Time.deltaTime;
                if (waitAfterButtonDown > 1.0f)
                {
                    okToButton = true;
                }
            }
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                TopicByNumber(0);
                okToButton = false;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                TopicByNumber(1);
                okToButton = false;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                TopicByNumber(2);
                okToButton = false;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                TopicByNumber(3);
                okToButton = false;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                TopicByNumber(4);
                okToButton = false;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                TopicByNumber(5);
                okToButton = false;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha7))
            {
                TopicByNumber(6);
                okToButton = false;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                TopicByNumber(7);
                okToButton = false;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha9))
            {
                TopicByNumber(8);
                okToButton = false;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha0))
            {
                TopicByNumber(9);
                okToButton = false;
            }
        }
		//console controls
        else if (settingsScript.isConsoleBuild && isInDialog && okPressNumber)
        {
            if(Input.GetAxis("Vertical") < 0 && !waitForConsoleButtonInput)
            {
                // Moving down past the last option wraps to the first. With 3 options, index 2
                // goes to 0.
                selectedButton++;
                if(selectedButton >= numberOfChoices)
                {
                    selectedButton = 0;
                }
                topicButtons[selectedButton].GetComponent<Button>().Select();
                waitForConsoleButtonInput = true;
            }
            else if (Input.GetAxis("Vertical") > 0 && !waitForConsoleButtonInput)
            {
                selectedButton--;
                if (selectedButton == -1)
                {
                    // Moving up from the first option wraps to the last, numberOfChoices - 1.
                    selectedButton = numberOfChoices -1;
                }
                topicButtons[selectedButton].GetComponent<Button>().Select();
                waitForConsoleButtonInput = true;
            }
            if (waitForConsoleButtonInput)
            {
                consoleButtonWaitTime += Time.deltaTime;
                // Only one move every 0.2 seconds, so holding the stick doesn't race through the
                // options.
                if(consoleButtonWaitTime > 0.2f)
                {
                    consoleButtonWaitTime = 0f;
                    waitForConsoleButtonInput = false;
                }
            }
        }
        // The new UI is hidden only after a finished exit, and its lower part is shown only once
        // options can be chosen.
        if(useNewUI && !isInDialog && hasExited)
        {
            if (newDialogueUI.activeSelf)
            {
                newDialogueUI.SetActive(false);
            }
        }else if(useNewUI && isInDialog && !isExiting && okPressNumber)
        {
            if (!newDialogueUILower.activeSelf)
            {
                newDialogueUILower.SetActive(true);
            }

        }
    }
    //placement of common dialogue bubble
    private void StandardPlacement()
    {
        // Anchors the bubble heightbuffer (0.4) world units above the speaker's LookAtMe point,
        // converted to screen pixels.
        currentSpeechBubble.transform.position = mainCamera.WorldToScreenPoint(new Vector3(currentSpeaker.GetComponentInChildren<LookAtMe>().transform.position.x, (currentSpeaker.GetComponentInChildren<LookAtMe>().transform.position.y + heightbuffer), currentSpeaker.GetComponentInChildren<LookAtMe>().transform.position.z));
        // Raises the bubble by half its own height, so its lower edge sits at the anchor.
        currentSpeechBubble.transform.position = new Vector2(currentSpeechBubble.transform.position.x, currentSpeechBubble.transform.position.y + (currentSpeechBubble.GetComponentInChildren<Image>().rectTransform.sizeDelta.y / 2f));
        // Keeps the top inside the screen. With a 180 px bubble on a 1080 px screen, y is held at
        // or below 980. Only one of the three clamps runs per frame.
        if (currentSpeechBubble.transform.position.y > Screen.height - (currentSpeechBubble.GetComponentInChildren<Image>().rectTransform.sizeDelta.y / 1.8))
        {
            currentSpeechBubble.transform.position = new Vector2(currentSpeechBubble.transform.position.x, Screen.height - currentSpeechBubble.GetComponentInChildren<Image>().rectTransform.sizeDelta.y / 1.8f);

        }
        else if (currentSpeechBubble.transform.position.x > (Screen.width - (currentSpeechBubble.GetComponentInChildren<Image>().rectTransform.sizeDelta.x / 1.8f)))
        {
            currentSpeechBubble.transform.position = new Vector2(Screen.width - currentSpeechBubble.GetComponentInChildren<Image>().rectTransform.sizeDelta.x / 1.8f, currentSpeechBubble.transform.position.y);
        }
        else if (currentSpeechBubble.transform.position.x < (currentSpeechBubble.GetComponentInChildren<Image>().rectTransform.sizeDelta.x / 1.8f))
        {
            currentSpeechBubble.transform.position = new Vector2(currentSpeechBubble.GetComponentInChildren<Image>().rectTransform.sizeDelta.x / 1.8f, currentSpeechBubble.transform.position.y);
        }

    }

    //need to do this based on if we're restarting the game or loading, since some players will return to main menu from a level or not
    public void Initialize()
	{
        player = FindObjectOfType<PlayerFinder>().gameObject;
        protagonistAnimator = player.GetComponentInChildren<Animator>();
        inventoryScript = FindObjectOfType<InventoryScript>();
        // Holds at most 20 option buttons for one set of choices.
        topicButtons = new GameObject[20];
        allOptions = new Dictionary<int, string>();
        // moveScript works as a marker for whether the FindScripts lookups have run yet.
        if(moveScript == null)
		{
            FindScripts();
        }

        //find camera of scene
        Camera[] allCameras;
        allCameras = FindObjectsOfType<Camera>();
        foreach (Camera cam in allCameras)
        {
			//don't bother with cameras that are not the main camera
            if (cam.gameObject.GetComponent<MainCamera>() != null)
            {
                mainCamera = cam;
            }
        }
        walkStopper.SetActive(false);
        DestroyCurrentDialog();
        playerObject = FindObjectOfType<PlayerFinder>().gameObject;
    }

    /// <summary>
    /// Parses the localized description file. Each entry begins with "+", then the title with its
    /// spaces removed, then the description text.
    /// </summary>
    private void FindNPCDescriptions()
    {
        if(descriptionsForNPCs != null)
        {
            descriptionsForNPCs.Clear();
        }
        // The file name depends on the current language, for example "Localization/characterdesc_"
        // followed by the language code.
        TextAsset txtAsset = Resources.Load("Localization/characterdesc_" + FindObjectOfType<SettingsScript>().currentLanguage) as TextAsset;
        int place = 0;
        int counter = 0;
        string text = string.Empty;
        string title = string.Empty;
        bool done = false;
        foreach (char c in txtAsset.text)
        {
            if (c.ToString() == "+")
            {
                done = true;
                // The first "+" has no entry before it, so nothing is stored. If a title repeats,
                // the first entry is kept.
                if(counter != 0 && !descriptionsForNPCs.ContainsKey(title))
                {
                    descriptionsForNPCs.Add(title, text);
                }
                counter++;
                text = string.Empty;
                title = string.Empty;
                place = 0; 
            }
            //add the title, minus the "+", and the space after the +
            if (done)
            {
                if (c.ToString() != "+" && c.ToString() != " ")
                {
                    title += c.ToString();
                }else if(place == 8 && c.ToString() == " " || place == 15 && c.ToString() == " ")
                {
                    done = false;
                }

            }
            else
            {
                text += c.ToString();
            }
            place++;
        }
        // The last entry has no "+" after it, so it is added once the loop ends.
        descriptionsForNPCs.Add(title, text);
    }
    
    ///FUNCTIONS FOR THE STARTING AND ENDING DIALOGUE

    //start Dialogue with whichNPC
    public void EnterDialog(GameObject whichNPC)
    {
        //don't do this if we're already in dialogue
        if (!isInDialog && whichNPC != null && !isExiting)
        {
            // The phone booth's person gives the hints for the current tasks instead of a dialog.
            if (whichNPC.GetComponent<NPCtracker>().raceAndGender == NPCtracker.RaceAndGender.phonebooth)
            {
                HintSystem hintSystem = FindObjectOfType<HintSystem>();
                hintSystem.SetCurrentPhonebooth(whichNPC);
                hintSystem.CallInvestigator();
                return;
            }
			// Option borders left from an earlier conversation are removed before the new one
			// builds its own.
			KillOrphans();
			//everything is true/false, clear
            isInDialog = true;
            exitDialogueNow = false;
            showDialogOptions = false;
            // The mover is told about the dialogue before Stop, so the player doesn't start
            // walking again.
            moveScript.isInDialog = isInDialog;
            moveScript.Stop();
			//establish current NPC
            currentNPC = whichNPC;
            currentNPCTracker = currentNPC.GetComponent<NPCtracker>();
            // The dialogue UI is turned on before the greeting and its topics are put in it.
            HideDialogItems(false);
			//establish dialogue to use
            InitializeDialog(whichNPC);
			//animate NPC
            EngageNPC(whichNPC, true);
            cameraScript.DialogZoomIn(true);
            FindObjectOfType<InteractScript>().SetHoverText(null);
            dialogOppTextFadeInTimeCurrent = 0;
            walkStopper.SetActive(true);
            player.transform.LookAt(new Vector3(currentNPC.transform.position.x, player.transform.position.y, currentNPC.transform.position.z));
            dialogWalkStopperArt.SetBool("InDialogue", true);
            didJustClothesComment = false;
            setEndPopupOn = false;
            goToOppLine = false;
            walkOffAfterDialogueEnds = false;
            openVendor = false;
            if (useNewUI)
            {
                if (currentNPC.GetComponentInChildren<LookAtMe>() != null)
                {
                    // The face camera is made a child of the NPC so the local offsets below are
                    // taken relative to the NPC. It is moved back under the GUI afterwards.
                    NPCFaceCam.gameObject.transform.parent = currentNPC.transform;
                    NPCFaceCam.gameObject.transform.position = currentNPC.gameObject.transform.position;

                    if (currentNPC.gameObject.GetComponentInChildren<PlaceNPCCamHere>() != null)
                    {
                        NPCFaceCam.gameObject.transform.position = new Vector3(currentNPC.gameObject.GetComponentInChildren<PlaceNPCCamHere>().gameObject.transform.position.x, currentNPC.gameObject.GetComponentInChildren<PlaceNPCCamHere>().gameObject.transform.position.y, currentNPC.gameObject.GetComponentInChildren<PlaceNPCCamHere>().gameObject.transform.position.z);
                    }
                    else
                    {
                        // With no PlaceNPCCamHere marker, the camera goes 1.5 up and 1 forward,
                        // then to the height of the NPC's LookAtMe point.
                        NPCFaceCam.gameObject.transform.localPosition = new Vector3(NPCFaceCam.gameObject.transform.localPosition.x, NPCFaceCam.gameObject.transform.localPosition.y + 1.5f, NPCFaceCam.gameObject.transform.localPosition.z + 1f);
                        NPCFaceCam.gameObject.transform.position = new Vector3(NPCFaceCam.gameObject.transform.position.x, currentNPC.GetComponentInChildren<LookAtMe>().gameObject.transform.position.y, NPCFaceCam.gameObject.transform.position.z);
                    }
                    NPCFaceCam.gameObject.transform.LookAt(currentNPC.GetComponentInChildren<LookAtMe>().gameObject.transform);
                    NPCFaceCam.gameObject.transform.parent = guiscript.allGUI.transform;
                    // Final height change: com_001 is raised by 0.1, NPCs with a marker keep their
                    // height, and the rest are lowered by 0.1.
                    if(currentNPC.name == "com_001")
                    {
                        NPCFaceCam.gameObject.transform.position = new Vector3(NPCFaceCam.gameObject.transform.position.x, NPCFaceCam.gameObject.transform.position.y + 0.1f, NPCFaceCam.gameObject.transform.position.z);
                    }
                    else if(currentNPC.gameObject.GetComponentInChildren<PlaceNPCCamHere>() != null)
                    {
                        NPCFaceCam.gameObject.transform.position = new Vector3(NPCFaceCam.gameObject.transform.position.x, NPCFaceCam.gameObject.transform.position.y, NPCFaceCam.gameObject.transform.position.z);
                    }
                    else
                    {
                        NPCFaceCam.gameObject.transform.position = new Vector3(NPCFaceCam.gameObject.transform.position.x, NPCFaceCam.gameObject.transform.position.y -0.1f, NPCFaceCam.gameObject.transform.position.z);
                    }
                }

                newDialogueUI.SetActive(true);
                protagonistBubbleGameObject.SetActive(false);
                opponentBubbleGameObject.SetActive(true);
                // Each side's text box gets that character's primary colour at 0.2 alpha.
                newDialogueDialogueBoxProt.GetComponent<Image>().color = new Color(charCustom.primaryColor.r, charCustom.primaryColor.g, charCustom.primaryColor.b, 0.2f);
                newDialogueDialogueBoxOpp.GetComponent<Image>().color = new Color(currentNPCTracker.primaryColor.r, currentNPCTracker.primaryColor.g, currentNPCTracker.primaryColor.b, 0.2f);
                SetFrames();
                GetNPCname();
                protagonistName.text = protName;
                hasPlacedFirstButton = false;
                placingButtons = false;
                if(FindObjectOfType<ItemDescription>() != null)
                {
                    Destroy(FindObjectOfType<ItemDescription>().gameObject);
                }
                newLeaveDialogueButton.SetActive(false);
                newIShoudGoButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Chooses the frame and corner sprites from the NPC's race and whether its name starts with
    /// "key". For example, an elf named "key_07" gets "UI/frame_elf_special".
    /// </summary>
    void SetFrames()
    {
        string race = string.Empty;
        string special = string.Empty;
        if (currentNPC.name == "com_001")
        {
            newOpponentFrame.sprite = (Sprite)Resources.Load("UI/frame_cat_special", typeof(Sprite));
        }
        else
        {
            if (currentNPCTracker.raceAndGender.ToString() == "dwarf_F" || currentNPCTracker.raceAndGender.ToString() == "dwarf_M")
            {
                race = "dwarf";
            }
            else if (currentNPCTracker.raceAndGender.ToString() == "human_F" || currentNPCTracker.raceAndGender.ToString() == "human_M")
            {
                race = "human";
            }
            else if (currentNPCTracker.raceAndGender.ToString() == "elf_F" || currentNPCTracker.raceAndGender.ToString() == "elf_M")
            {
                race = "elf";
            }
            else if (currentNPCTracker.raceAndGender.ToString() == "goblin_F" || currentNPCTracker.raceAndGender.ToString() == "goblin_M")
            {
                race = "goblin";
            }
            else if (currentNPCTracker.raceAndGender.ToString() == "orc_F" || currentNPCTracker.raceAndGender.ToString() == "orc_M")
            {
                race = "orc";
            }
            else
            {
                race = "basic";
            }
            // The name must be at least 3 characters long for this Substring.
            if(currentNPC.name.Substring(0,3) == "key")
            {
                special = "special";
            }
            else
            {
                special = "basic";
            }
            newOpponentFrame.sprite = (Sprite)Resources.Load("UI/frame_" + race + "_" + special, typeof(Sprite));
        }
        Sprite cornerSprite;
        // Special NPCs and com_001 use the special corners. Everyone else uses their race's
        // corners, or "basic" for other races.
        if(special == "special" || currentNPC.name == "com_001")
        {
                cornerSprite = (Sprite)Resources.Load("UI/edge_special", typeof(Sprite));
        }
        else
        {
                cornerSprite = (Sprite)Resources.Load("UI/edge_" + race, typeof(Sprite));
        }
        foreach (Image cornerImage in newOpponentCorners)
        {
            cornerImage.sprite = cornerSprite; 
        }
    }

    //animate the NPC and the player
    private void EngageNPC(GameObject NPC, bool truefalse)
    {
        if (NPC != null)
        {
            currentNPCAnimator = NPC.GetComponentInChildren<Animator>();
            if (!truefalse)
            {
                if (currentNPCAnimator != null)
                {
                    currentNPCAnimator.SetBool("talking", false);
                }
            }
        }else
        {
            ExitDialogueImmediately();
        }

    }

    //set the story script
	private void InitializeDialog(GameObject whichNPC)
	{
        GetNPCname();
        //if we haven't initialized the dialogue yet, do that. Check if we have Ink dialogue
        if (whichNPC.GetComponent<NPCtracker>() == null)
		{
            whichNPC.GetComponent<NPCtracker>().SetDialog();
		}
        currentDialog = whichNPC.GetComponent<NPCtracker>().thisStory;
        //Check if we have saved state on dialogue
        if (saveScript.DialogSaveExists(whichNPC.gameObject.name))
        {
            currentDialog.state.LoadJson(saveScript.LoadDialogState(whichNPC.gameObject.name));
        }
        //start dialogue at greeting
        if (hasJustDismissedCompanion)
        {
            currentDialog.ChoosePathString("gohome");
        }
        else
        {
            currentDialog.ChoosePathString("greeting");
        }
        hasJustDismissedCompanion = false;
        // Marks the first line as the NPC's own words, so GetNextLine shows it without a player
        // line before it.
        isGreeting = true;
        //make sure we can continue on to the first line
        if (currentDialog.canContinue)
        {
            if (!useNewUI)
            {
                RemoveTopics();
            }
            GetNextLine();
        }
    }


    //get the next line!
    //the Ink script is structured like this: BLABLABLA# NPC TEXT ##/NPC PROT TEXT/NPC ## MORE PLACEHOLDER TEXT //MORE PLACEHOLDERTEXT
    //where placeholder texts get replaced with USER-INPUTTED DYNAMIC TEXTS!
    //the := determine extra stuff, there are quite a lot here

    private void GetNextLine()
    {
        //reset variables
        place = 0;
        protLine = string.Empty;
        npcLine = string.Empty;


        if (currentNPCAnimator == null)
        {
            currentNPCAnimator = currentNPC.GetComponentInChildren<Animator>();
        }

        //after being greeted, just play the animation
        if (isGreeting)
        {
            isProtlLine = false;
            goToOppLine = true;
        }
        else
        {
            isProtlLine = true;
        }
		//fetch line from ink script
        currentLine = currentDialog.Continue();
        if (currentDialog.canContinue)
        {
            // When Ink has a second chunk ready, the last character of the first chunk (its line
            // break) is dropped and the chunk is joined on with a space. For example, "Hello\n"
            // and "Come in\n" become "Hello Come in\n".
            currentLine = currentLine.Substring(0, currentLine.Length-1) + " " + currentDialog.Continue();
        }
        // Reads the line one character at a time. Tag branches move place past their tag, and the
        // place++ at the bottom of the loop then steps one more. Plain characters go to protLine
        // until a "_" is met, and to npcLine after that.
        while (place < currentLine.Length)
        {
            //if we have an Ink linebreak \n the line should end. This is BY THE WAY FREAKING IMPORTANT if we have Item Placeholders [ITM123] or auto-procs $GVE123! for some reason
            if (currentLine.Substring(place, 1) == "\n")
            {
                // A line break ends the parse. Jumping place to the end also makes the check after
                // the loop true, so AddTopics starts. Text after the break is never read.
                place = currentLine.Length;
            }
			//if we have $
            else if (currentLine.Substring(place, 1) == "$")
            {
				//if we specify $NAME, NPC reveals their name!
                if (currentLine.Substring(place, 5) == "$NAME")
                {
                    currentNPCTracker.nameKnown = true;
                    GetNPCname();
                }
				//if it follows a ?, it's a quest! This should propably be made with a switch case instead
                else if(currentLine.Substring(place+4,1) == "?")
                {
                    if (!questLog.currentQuests.Contains(currentLine.Substring(place + 1, 3)))
                    {
                        questLog.SetNewQuest(currentLine.Substring(place + 1, 3), false);
                    }
                }
				//if it just ends in a $XXX it's a fact!
                else
                {
                    // Any other "$" tag is taken as a 4-character fact id, for example "$F012"
                    // sets fact "F012".
                    knownFacts.setFact(currentLine.Substring(place + 1, 4), true);
                }
                // Adding 5 and then the loop's 1 skips six characters: the tag plus the character
                // after it, usually a space. A tag starting at index 10 resumes reading at index
                // 16.
                place = place + 5;
            }
			//£BBB! or £BBB? is money: spend a certain amoubt or win a certain amount (if conditional is fulfilled)
            else if (currentLine.Substring(place, 1) == "£")
            {
                // Money is a 7-digit amount, then "!" to pay or any other character to receive.
                // "£0000050!" takes 50 from the wallet. If the digits don't parse, moneyTaken is
                // 0.
                int.TryParse(currentLine.Substring(place + 1, 7), out int moneyTaken);
                if (currentLine.Substring(place + 8, 1) == "!")
                {
                    inventoryScript.RemoveFromWallet(moneyTaken);
                }
                else
                {
                    inventoryScript.AddToWallet(moneyTaken);
                }
                // Adding 9 and then 1 steps over the 9-character tag and one more character.
                place = place + 9;
            }
			///XXX slash tags
            else if (currentLine.Substring(place, 1) == "/")
            {
				//end the dialogue
                if (currentLine.Substring(place, 4) == "/END")
                {
                    // The exit runs as a coroutine. It waits for goToOppLine, so the rest of this
                    // line still shows first.
                    StartCoroutine(ExitDialog());
                }
				//use the localized names of player or NPC
                else if (currentLine.Substring(place, 4) == "/NPC")
                {
                    if (isProtlLine)
                    {
                        protLine += currentNPCname;
                    }
                    else
                    {
                        npcLine += currentNPCname;
                    }
                }
                else if (currentLine.Substring(place, 4) == "/PRO")
                {
                    if (isProtlLine)
                    {
                        protLine += protName;
                    }
                    else
                    {
                        npcLine += protName;
                    }
                }
				//command the companion to follow or go with the player
                else if (currentLine.Substring(place, 4) == "/COM" && currentNPC.gameObject.GetComponent<PetScript>() != null)
                {
                    currentNPC.gameObject.GetComponent<PetScript>().stay = false;
                }
				//tell the pet to stay
                else if (currentLine.Substring(place, 4) == "/STA" && currentNPC.gameObject.GetComponent<PetScript>() != null)
                {
                    currentNPC.gameObject.GetComponent<PetScript>().stay = true;
                }
				//tell the pet to go home
                else if (currentLine.Substring(place, 4) == "/HOM" && currentNPC.gameObject.GetComponent<PetScript>() != null)
                {
                    // Going home sets stay before the dismiss coroutine starts, so the pet stops
                    // following at once.
                    currentNPC.gameObject.GetComponent<PetScript>().stay = true;
                    StartCoroutine(companionTracker.DismissCompanion());
                }
				//Make the NPC join me!
                else if (currentLine.Substring(place, 4) == "/JOI" && currentNPC.gameObject.GetComponent<PetScript>() != null)
                {
                    companionTracker.SetCurrentCompanion(currentNPC.name);
                }
				//popup to buy more content when you've finished episodes
                else if (currentLine.Substring(place, 4) == "/POP")
                {
                    setEndPopupOn = true;
                }
				//open the vendor window 
                else if (currentLine.Substring(place, 4) == "/VEN" && currentNPC.gameObject.GetComponent<VendorScript>() != null)
                {
                    // These three flags together make ExitDialog take its immediate path, and that
                    // path opens the vendor container.
                    exitDialogueNow = true;
                    openVendor = true;
                    goToOppLine = true;
                }
            	//after dialogue, walk off
                else if (currentLine.Substring(place, 4) == "/WLK")
                {
                    walkOffAfterDialogueEnds = true;
                }
                // Slash tags are 4 characters wide. Adding 3 and then the loop's 1 lands just
                // after the tag, so text such as "/NPC's" goes on with "'s" after the inserted
                // name.
                place = place + 3;
            }
			//@XXX sets the NPC's feeling
            else if (currentLine.Substring(place, 1) == "@")
            {
                // The feeling code is the 3 characters after "@". Adding 3 and then 1 steps over
                // exactly the 4-character tag.
                FindObjectOfType<FeelingsScript>().SetFeeling(currentNPCTracker, currentLine.Substring(place + 1, 3));

                place = place + 3;
            }
            //§XXX+ opens the episode store
            //§MAP! opens the map directly
			//§AXX! moves you to an area
            else if (currentLine.Substring(place, 1) == "§")
            {

                // A "+" in the fifth position always means the store. This check comes first, so a
                // 5-character tag ending in "+" never reaches the map or area checks.
                if (currentLine.Substring(place + 4, 1) == "+")
                {
                    StartCoroutine(OpenEpisodeStore());
                }
                else if (currentLine.Substring(place, 5) == "§MAP!")
                {
                    StartCoroutine(OpenMap());
                }
                else if (currentLine.Substring(place, 5) == "§A30!")
                {
                    // Only these two area codes are mapped. Any other "§A..!" tag is stepped over
                    // and does nothing.
                    StartCoroutine(MoveToArea("duberdon-guest-harbor", 1));
                }
                else if (currentLine.Substring(place, 5) == "§A04!")
                {
		            StartCoroutine(MoveToArea("home-garden", 1));
                }
                place = place + 5;
            }
			//€XXX? or €XXX! gives or removes an item dependent on conditional, new item system
            else if (currentLine.Substring(place, 1) == "€")
            {

                // "?" means the player receives the item and "!" means the player hands it over.
                // Keys use their own inventory calls in both cases.
                if (currentLine.Substring(place + 4, 1) == "?")
                {
                    if (inventoryScript.CheckIfItemIsKey(currentLine.Substring(place + 1, 3)))
                    {
                        inventoryScript.GivenKey(currentLine.Substring(place + 1, 3));
                    }
                    else
                    {
                        inventoryScript.GivenItem(currentLine.Substring(place + 1, 3));
                    }
                }
                else if (currentLine.Substring(place + 4, 1) == "!")
                {
                    if (inventoryScript.CheckIfItemIsKey(currentLine.Substring(place + 1, 3)))
                    {
                        inventoryScript.GiftKey(currentLine.Substring(place + 1, 3));
                    }
                    else
                    {
                        inventoryScript.GiftItem(currentLine.Substring(place + 1, 3));
                    }
                    protagonistAnimator.Play("giving");
                }
                place = place + 5;
            }
			//>XXX if the player has worn an outfit, it makes more options appear/dialogue change
            else if (currentLine.Substring(place, 1) == ">")
            {
                // && binds tighter than ||. So this matches "NUD" when no outfit is equipped, or a
                // code equal to the equipped outfit.
                if (currentLine.Substring(place + 1, 3) == "NUD" && inventoryScript.equippedOutfit == string.Empty || currentLine.Substring(place + 1, 3) == inventoryScript.equippedOutfit)
                {
                    // Jumps the story to the knot named by the outfit code and reads it at once.
                    // isGreeting makes that text show as the NPC's reply, and
                    // didJustClothesComment keeps AddLines from running for the outer line.
                    currentDialog.ChoosePathString(currentLine.Substring(place + 1, 3));
                    isGreeting = true;
                    didJustClothesComment = true;
                    GetNextLine();
                }
                else
                {
                    // A tag that doesn't match is skipped: 4 here plus the loop's 1.
                    place = place + 4;
                }

            }
			//%XXX unlocks an achievement
            else if (currentLine.Substring(place, 1) == "%")
            {
                // Achievement A04 is only granted when no outfit is equipped. Every other code is
                // granted without a check.
                if (currentLine.Substring(place + 1, 3) == "A04" && inventoryScript.equippedOutfit == string.Empty || currentLine.Substring(place + 1, 3) != "A04")
                {

                    achievementScript.UnlockThisAchievement(currentLine.Substring(place + 1, 3));
                }
                place = place + 4;

            }
			//make everything lisp if you're drunk
            else if (isProtlLine && charCustom.isDrunk && currentLine.Substring(place, 1) == "s")
            {
                protLine += "sch";
            }
			//_ ends the intro of the line that was left behind by the ink script when the line includes topics
            else if (isProtlLine && currentLine.Substring(place, 1) == "_")
            {
                isProtlLine = false;
            }//add a char to narrator/player lines and track how many words the NPC says to change VO logic
            else if (place < currentLine.Length)
            {
                if (isProtlLine)
                {
                    protLine += currentLine.Substring(place, 1);
                }
                else
                {
                    npcLine += currentLine.Substring(place, 1);
                    if(currentLine.Substring(place, 1) == " ")
                    {
                        // Words are counted by spaces, so "Well met, traveller" counts 2. The
                        // count is not reset here; ChooseTopic and TopicByNumber reset it.
                        NPCnoOfWords++;
                    }
                }
            }
            //until we've read through the full length of the story line, get to the next char
            place++;
        }

        // A greeting shows the NPC line at once. Other lines go through AddLines, which shows the
        // player's line first and then the NPC's.
        if (isGreeting)
        {
            goToOppLine = true;
            if (currentNPCTracker.nameKnown)
            {
                questLog.AddToLog(currentNPCname + ": " + npcLine);
            }
            else
            {
                questLog.AddToLog(NPCdescription + ": " + npcLine);
            }
            if(voiceOver == null || settingsScript == null)
            {
                FindScripts();
            }
            if (settingsScript.charactersShouldTalk)
            {
                lineNo = 0;
                voiceOver.lineNo = lineNo;
                if(currentNPCTracker.raceAndGender.ToString() == "phonebooth")
                {
                    StartCoroutine(voiceOver.PlayVO(currentNPCTracker.raceAndGender.ToString(), currentNPC.GetComponent<AudioSource>(), NPCnoOfWords, lineNo, 4f));
                }
                else
                {
                    StartCoroutine(voiceOver.PlayVO(currentNPCTracker.raceAndGender.ToString(), currentNPC.GetComponent<AudioSource>(), NPCnoOfWords, lineNo, 0f));

                }
            }
            isNPCLine = true;
            SpeechBubble(currentNPC);
        }
        else if (!didJustClothesComment)
        {
            StartCoroutine(AddLines());
        }
        // Options are only built once the whole line has been read.
        if (!(place < currentLine.Length))
        {
            StartCoroutine(AddTopics());
            
        }
    }
    
    //adds lines on top of each other
    private IEnumerator AddLines()
    {
        // The player's line is shown, then the NPC's reply after goToOppLine is set by a click or
        // a timeout in Update.
        if (currentNPC != null)
        {
            //give time to read opposite line
            yield return new WaitForSeconds(dialogProtTextFadeInTime);
			//the player can close dialogue with exitDialogueNow before text appears (mainly for after takes cat)
            if (!exitDialogueNow)
            {
                if (useNewUI)
                {
                    if (!isGreeting)
                    {
                        newDialogueUI.GetComponent<Animator>().Play("dialogueUIsayline");
                    }
                    protagonistBubbleGameObject.SetActive(true);
                }
				//your answer that is not in the script
                questLog.AddToLog(protName + ": " + protLine);
                //next line will print opponent text
                isNPCLine = false;
                yield return new WaitForSeconds(0.1f);
				//move bubble to player
                SpeechBubble(playerObject);
                protagonistAnimator.SetBool("Talking", true);
                if (currentNPCAnimator != null)
                {
                    currentNPCAnimator.SetBool("talking", false);
                }
                //voiceover
                if (voiceOver == null || settingsScript == null)
                {
                    FindScripts();
                }
                if (settingsScript.charactersShouldTalk)
                {
                    lineNo++;
                    voiceOver.lineNo = lineNo;
                    StartCoroutine(voiceOver.PlayVO("Prot", audioManager.specSFXSource, NPCnoOfWords, lineNo, 0f));
                }
                //wait until dialogue should advance manually or after set time
                yield return new WaitUntil(() => goToOppLine == true);
                if (useNewUI)
                {
                    newDialogueUI.GetComponent<Animator>().Play("dialogueUIsayline");
                }
                protagonistAnimator.SetBool("Talking", false);
				//track line again if we exit dialogue because dialogue choice would automatically exit dialogue
                if (currentNPCTracker.nameKnown)
                {
                    questLog.AddToLog(currentNPCname + ": " + npcLine);
                }
                else
                {
                    questLog.AddToLog(NPCdescription + ": " + npcLine);
                }
                // isNPCLine has to be true before SpeechBubble so the NPC text is placed. It also
                // lets Update begin the options timer.
                isNPCLine = true;
                goToOppLine = false;
                //track NPC bubble again if we exit dialogue properly
                SpeechBubble(currentNPC);
                if (voiceOver == null || settingsScript == null)
                {
                    FindScripts();
                }
                //do voiceover again if we exit dialogue
                if (settingsScript.charactersShouldTalk && currentNPC != null)
                {
                    lineNo++;
                    voiceOver.lineNo = lineNo;
                    StartCoroutine(voiceOver.PlayVO(currentNPCTracker.raceAndGender.ToString(), currentNPC.GetComponent<AudioSource>(), NPCnoOfWords, lineNo, 0f));
                }
            }
        }
    }
    ///make speech bubble appear
    private void SpeechBubble(GameObject thisObject)
    {
        // Only one bubble exists at a time. The previous bubble and border are destroyed before a
        // new one is made.
        currentSpeaker = thisObject;
        //destroy any current speech bubble
        Destroy(currentSpeechBubble);
        Destroy(currentBubbleBorder);
        if(FindObjectOfType<SpeechTracker>() != null)
        {
            Destroy(FindObjectOfType<SpeechTracker>().gameObject);    //should not be double, just for security
        }
        //OLD CODE WITH SPEECHBUBBLE AS SPRITE, OUT WITH OLD
        if (useNewUI == false)
        {
            // The new UI reuses its fixed bubbles. Only the old UI creates a bubble object for
            // each line.
            currentSpeechBubble = Instantiate(speechBubble, GUI.transform);
        }

        if (currentNPC != null)
        {
            //always track NPCs line
            if (isNPCLine)
            {
                if (useNewUI)
                {
                    opponentBubble.GetComponentInParent<DialogSpeechBubble>().gameObject.gameObject.SetActive(true);
                    opponentBubble.text = npcLine;
                }
                else
                {
                    currentSpeechBubble.GetComponentInChildren<Text>().text = npcLine;
                    currentSpeechBubble.GetComponentInChildren<Image>().color = new Color(currentNPCTracker.primaryColor.r, currentNPCTracker.primaryColor.g, currentNPCTracker.primaryColor.b, 1f);
                    if (currentNPCTracker.lightTextInSpeechBubble)
                    {
                        currentSpeechBubble.GetComponentInChildren<Text>().color = new Color(1f, 1f, 1f, 1f);
                    }
                    else
                    {
                        currentSpeechBubble.GetComponentInChildren<Text>().color = new Color(0f, 0f, 0f, 1f);
                    }
                }

            }
            else if (useNewUI && !isGreeting)
            {
                protagonistBubble.gameObject.GetComponentInParent<DialogSpeechBubble>().gameObject.SetActive(true);
                protagonistBubble.text = protLine;
            }
            //else just make normal track
            else
            {
                currentSpeechBubble.GetComponentInChildren<Text>().text = protLine;
                currentSpeechBubble.GetComponentInChildren<Image>().color = new Color(charCustom.primaryColor.r, charCustom.primaryColor.g, charCustom.primaryColor.b, 1f);
                currentSpeechBubble.GetComponentInChildren<Text>().color = new Color(1f, 1f, 1f, 1f);
            }

            //border for the bubble
            if (!useNewUI)
            {
                currentBubbleBorder = Instantiate(bubbleBorder, currentSpeechBubble.transform);
                currentBubbleBorder.GetComponentInChildren<TailFinder>().gameObject.SetActive(true);
                currentBubbleBorder.GetComponent<Image>().rectTransform.sizeDelta = currentSpeechBubble.GetComponentInChildren<Image>().rectTransform.sizeDelta;
                currentBubbleBorder.GetComponent<Image>().transform.localPosition = new Vector2(0, 0);     //fixes the vector3 to 0,0,0 - not ideal, but still we're fine
            }
            // After an exit, the last bubble stays for 3 seconds and is then removed.
            if(hasExited)
            {
                Destroy(currentSpeechBubble, 3f);
                Destroy(currentBubbleBorder, 3f);
                hasExited = false;
            }
        }
    }
    
    public void SetProtName()
    {
        protName = charCustom.characterName;
    }
    ///////////////////////////ADD TOPICS/BUTTONS
    ///Build the dialogue buttons
    private IEnumerator AddTopics()
    {
        //reset current count
        counter = 0;
        place = 0;
        numberOfChoices = 0;
        lastWasBig = false;
        if (!useNewUI)
        {
            topicButton.SetActive(true);
            topicButton.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(0, 99999);
        }

        //Enable dialogue options to appear after being Spoken to/
        if (!isGreeting)
        {
            yield return new WaitUntil(() => showDialogOptions == true);
        }
        else
        {
            isGreeting = false;
        }


            //Check which Choice we have in the Current line
            foreach (Choice _choice in currentDialog.currentChoices)
            {
                //check if our Ink line has tagged anything as a quest option
                if (_choice.text.Contains("$"))
                {
                    //if the next char would be an ! we need to acount for knowing a fact or being done with a quest 
                    if (_choice.text.Substring(place + 4, 1) == "!")
                    {
                        // "!" shows the choice once fact ABC is known or quest ABC is done.
                        if (knownFacts.getFact(_choice.text.Substring(1, 3)) || questLog.doneQuests.Contains(_choice.text.Substring(1, 3)))
                        {
                            currentText = _choice.text.Substring(6, _choice.text.Length-6);
                            if (!allOptions.ContainsKey(_choice.index))
                            {
                                allOptions.Add(_choice.index, currentText);
                                AddButton();
                            }
                        }else if(!allOptions.ContainsKey(_choice.index))
                        {
                            allOptions.Add(_choice.index, _choice.text.Substring(6, _choice.text.Length - 6));
                        }
                    }//if the next char would be a ? we need to acount for not having been told something or not having a quest in our current quests
                    else if (_choice.text.Substring(place + 4, 1) == "?")
                    {
                        // "?" shows the choice while ABC is neither a known fact nor a known
                        // quest, or while it is a current quest.
                        if ((!knownFacts.getFact(_choice.text.Substring(1, 3)) && !questLog.allQuests.ContainsKey(_choice.text.Substring(1, 3))) || questLog.currentQuests.Contains(_choice.text.Substring(1, 3)))
                        {
                            currentText = _choice.text.Substring(6, _choice.text.Length-6);
                            if (!allOptions.ContainsKey(_choice.index))
                            {
                                allOptions.Add(_choice.index, currentText);
                                AddButton();
                            }
                        }else if (!allOptions.ContainsKey(_choice.index))
                        {
                            allOptions.Add(_choice.index, _choice.text.Substring(6, _choice.text.Length-6));
                        }
                    }

                }
                else if (_choice.text.Contains("§"))
                {

                    // "§ABC!" needs episode ABC to be owned, and "§ABC?" needs it to be missing.
                    if (_choice.text.Substring(place + 4, 1) == "!")
                    {
                        if (dlcTracker.HasEpisode(_choice.text.Substring(place + 1, 3)))
                        {
                            currentText = _choice.text.Substring(6, _choice.text.Length-6);
                            if (!allOptions.ContainsKey(_choice.index))
                            {
                                allOptions.Add(_choice.index, currentText);
                                AddButton();
                            }
                        }
                        else if (!allOptions.ContainsKey(_choice.index))
                        {
                            allOptions.Add(_choice.index, _choice.text.Substring(6, _choice.text.Length - 6));
                        }
                    }
                    else if (_choice.text.Substring(place + 4, 1) == "?")
                    {
                        if (!dlcTracker.HasEpisode(_choice.text.Substring(place + 1, 3)))
                        {
                            currentText = _choice.text.Substring(6, _choice.text.Length-6);
                            if (!allOptions.ContainsKey(_choice.index))
                            {
                                allOptions.Add(_choice.index, currentText);
                                AddButton();
                            }
                        }
                        else if (!allOptions.ContainsKey(_choice.index))
                        {
                            allOptions.Add(_choice.index, _choice.text.Substring(6, _choice.text.Length - 6));
                        }
                    }

                }
                //conditional is used for gifts, if player is offering enough
                else if (_choice.text.Contains("£"))
                {
                    // The 7-digit price is followed by "!" or "?". "£0000050!Give" shows "Give"
                    // when the player has at least 50. The "?" form shows when the player has at
                    // most the price.
                    int.TryParse(_choice.text.Substring((place+1), 7), out int askingPrice);
                    if (askingPrice <= inventoryScript.totalMoney && _choice.text.Substring(place + 8, 1) == "!" || askingPrice >= inventoryScript.totalMoney && _choice.text.Substring(place + 8, 1) == "?")
                    {
                        currentText = _choice.text.Substring(9, _choice.text.Length-9);
                        if (!allOptions.ContainsKey(_choice.index))
                        {
                            allOptions.Add(_choice.index, currentText);
                            AddButton();
                        }
                    }
                    else if (!allOptions.ContainsKey(_choice.index))
                    {
                        allOptions.Add(_choice.index, _choice.text.Substring(6, _choice.text.Length-6));
                    }
                }
                //conditional is used for items, if player is offering a certain item
                else if (_choice.text.Contains("€"))
                {
                    // "€ABC!" needs the item, and "€ABC?" needs it to be absent.
                    if (_choice.text.Substring(place + 4, 1) == "!" && FindObjectOfType<InventoryScript>().DoIHaveIt(_choice.text.Substring(1, 3)) || _choice.text.Substring(place + 4, 1) == "?" && !FindObjectOfType<InventoryScript>().DoIHaveIt(_choice.text.Substring(1, 3)))
                    {
                        currentText = _choice.text.Substring(6, _choice.text.Length-6);
                        if (!allOptions.ContainsKey(_choice.index))
                        {
                            allOptions.Add(_choice.index, currentText);
                            AddButton();
                        }
                    }
                    else if (!allOptions.ContainsKey(_choice.index))
                    {
                        allOptions.Add(_choice.index, _choice.text.Substring(6, _choice.text.Length - 6));
                    }
                }
                //conditional is if we are currently in a specified level
                else if (_choice.text.Contains("¤"))
                {
                    // "¤ABC!" needs the current scene to be ABC, and "¤ABC?" needs any other
                    // scene.
                    if (_choice.text.Substring(place + 4, 1) == "!" && FindObjectOfType<AreaInventory>().CheckIfIsCurrentScene(_choice.text.Substring(1, 3)) || _choice.text.Substring(place + 4, 1) == "?" && !FindObjectOfType<AreaInventory>().CheckIfIsCurrentScene(_choice.text.Substring(1, 3)))
                    {
                        currentText = _choice.text.Substring(6, _choice.text.Length - 6);
                        if (!allOptions.ContainsKey(_choice.index))
                        {
                            allOptions.Add(_choice.index, currentText);
                            AddButton();
                        }
                    }
                    else if (!allOptions.ContainsKey(_choice.index))
                    {
                        allOptions.Add(_choice.index, _choice.text.Substring(6, _choice.text.Length - 6));
                    }
                }
                //This might be the most useful conditional, and the most movable to a new system. Check if we currently have a pet or not, and if not see if we're in the right area
                //to acquire the pet, the pet is local to where we are
                else if (new[] { "/FOL", "/NFO", "/NPC", "/PRO", "/DRU" }.Any(tag => _choice.text.Contains(tag)))
                {
                    // Looks for slash tags anywhere in the choice text, except in its last 4
                    // characters. A plain slash without a tag is shown as normal text below.
                    while (place < _choice.text.Length - 4)
                    {
                        if (_choice.text.Substring(place, 1) == "/")
                        {
                            if (_choice.text.Substring(place, 4) == "/FOL")
                            {
                                // "/FOL" and "/NFO" show only when this NPC is, or is not, the
                                // current companion. The 4-character tag is dropped from the shown
                                // text.
                                currentText = _choice.text.Substring(4, _choice.text.Length-4);
                                if (companionTracker.currentCompanion == currentNPC.name)
                                {
                                    AddButton();
                                }
                            }
                            else if (_choice.text.Substring(place, 4) == "/NFO")
                            {
                                currentText = _choice.text.Substring(4, _choice.text.Length-4);
                                if(companionTracker.currentCompanion != currentNPC.name)
                                {
                                    AddButton();
                                }
                            }
                            else if (_choice.text.Substring(place, 4) == "/NPC")
                            {
                                // "/NPC" and "/PRO" are replaced by the names where they stand,
                                // and the choice is always shown.
                                currentText = _choice.text.Substring(0, place) + currentNPCname + _choice.text.Substring(place + 4, _choice.text.Length - place - 4);
                                AddButton();
                            }
                            else if (_choice.text.Substring(place, 4) == "/PRO")
                            {
                                currentText = _choice.text.Substring(0, place) + protName + _choice.text.Substring(place + 4, _choice.text.Length - place - 4);
                                AddButton();
                            }
                            else if (_choice.text.Substring(place, 4) == "/DRU")
                            {
                                currentText = _choice.text.Substring(4, _choice.text.Length - 4);
                                if (charCustom.isDrunk)
                                {
                                    AddButton();
                                }
                            }
                            if (!allOptions.ContainsKey(_choice.index))
                            {
                                allOptions.Add(_choice.index, currentText);
                            }
                        }
                        place++;
                    }
                }
                //conditional is if we are wearing a specific outfit
                else if (_choice.text.Contains(">"))
                {
                    // "@>ABC" style: the outfit code is the 3 characters after the first, and the
                    // text shown starts at index 4.
                    currentText = _choice.text.Substring(4, _choice.text.Length - 4);
                    if (_choice.text.Substring(place + 1, 3) == "NUD" && inventoryScript.equippedOutfit == string.Empty || _choice.text.Substring(place + 1, 3) == inventoryScript.equippedOutfit)
                    {

                        if (!allOptions.ContainsKey(_choice.index))
                        {
                            allOptions.Add(_choice.index, currentText);
                            AddButton();
                        }
                    }
                    else if (!allOptions.ContainsKey(_choice.index))
                    {
                        allOptions.Add(_choice.index, currentText);
                    }

                }
                //normal text with no conditionals
                else if (!allOptions.ContainsKey(_choice.index))
                {
                    currentText = _choice.text;
                    allOptions.Add(_choice.index, _choice.text);
                    AddButton();
                }
                //make sure options show, then go on to the next choice
                yield return new WaitUntil(() => showDialogOptions = true);
                place = 0;
            }
            if (!useNewUI)
            {
                topicButton.SetActive(false);
            }

            //get rid of the extra button if we might have accidentally placed it
            counter = 0;
            // hasPlacedFirstButton and placingButtons stop a second placement pass from starting
            // while one is running.
            if (!hasPlacedFirstButton && !placingButtons)
            {
                StartCoroutine(PlaceButtons());
            }
    }

    //actual button building
    private void AddButton()
    {
        GameObject go;
        if (useNewUI)
        {
            go = Instantiate(newTopicButton, lowerNewUIPart.gameObject.transform);
            go.SetActive(true);
        }
        else
        {
            go = Instantiate(topicButton, GUI.transform);
        }
        topicButtons[counter] = go;
        go.GetComponentInChildren<Text>().text = (counter + 1).ToString() + ":  " + currentText;
        //set if previously said
        foreach (KeyValuePair<string,string> entry in saidLinesPerNPC)
        {
            // saidLinesPerNPC keys are the NPC name plus a running number. Up to 4 trailing
            // characters are cut off to compare names, so "Guard12" matches "Guard".
            if(entry.Key.Length >= 4)
            {
                if((entry.Key.Substring(0,entry.Key.Length -1) == currentNPCname && entry.Value == currentText) || ((entry.Key.Substring(0, entry.Key.Length - 2) == currentNPCname && entry.Value == currentText) || ((entry.Key.Substring(0, entry.Key.Length - 3) == currentNPCname && entry.Value == currentText) || entry.Key.Substring(0, entry.Key.Length - 4) == currentNPCname && entry.Value == currentText)))
                {
                    go.GetComponentInChildren<HoverDialogText>().HasSaid(true);
                    // The first match marks the option as said and stops the search. Otherwise the
                    // last entry checked decides.
                    break;
                }
                else
                {
                    go.GetComponentInChildren<HoverDialogText>().HasSaid(false);
                }
            }
            else
            {
                go.GetComponentInChildren<HoverDialogText>().HasSaid(false);
            }
        }
        //highlight first button if we're using gamepad
        if(counter == 0 && FindObjectOfType<SettingsScript>().isConsoleBuild)
        {
            go.GetComponent<Button>().Select();
            selectedButton = counter;
        }
        counter++;
        numberOfChoices++;
    }
    //this is the important dialogue logic, how many buttons go where
    private IEnumerator PlaceButtons()
    {
        KillOrphans();
        totalButtonHeight = 0;
        firstButton = true;
        int number = 0;
        placingButtons = true;
        // The height is 2.1 times the font size. At size 20 that is 42, and new-UI rows then sit
        // at y = -60 - 46.2 * n.
        buttonHeight = (settingsScript.fontSize * 2) + (settingsScript.fontSize * 0.1f);
        //place all buttons
        foreach(GameObject go in topicButtons)
        {
            // Set on the first pass, before any wait, so Update can begin placing the bubble
            // around the options.
            hasPlacedFirstButton = true;    //don't initialize another round of button adding and placing
            // Buttons are skipped once an exit has started, so no new buttons appear while
            // leaving.
            if(go != null && !isExiting && isInDialog)
            {
                if (useNewUI)
                {
                    go.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(0, -60 + (-buttonHeight * 1.1f) * number);
                }
                else
                {
                    go.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(0, (-buttonHeight) * number);
                }
                if (useNewUI)
                {
                    go.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(900f, buttonHeight);
                }else
                {
                    go.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(1000f, buttonHeight);
                    go.GetComponentInChildren<Text>().rectTransform.sizeDelta = new Vector2(1000f, buttonHeight);
                }
                go.GetComponentInChildren<Text>().fontSize = settingsScript.fontSize;
                //if we're not using the new UI, which has a static style and thus doesn't need this piece of anymation, make a border
                if (!useNewUI)
                {
                    //border for options first - we don't have lots of options, right?
                    if (firstButton)
                    {
                        currentOptionsBorder = Instantiate(optionsBorder, GUI.transform);
                        currentOptionsBorder.tag = "optionsBorder";
                        currentOptionsBorder.GetComponent<Image>().rectTransform.localPosition = (new Vector2(go.GetComponent<Image>().rectTransform.anchoredPosition.x, go.GetComponent<Image>().rectTransform.anchoredPosition.y + (go.GetComponent<Image>().rectTransform.sizeDelta.y / 2)));
                        currentOptionsBorder.GetComponent<BorderScript>().myBubble = go;
                        currentOptionsBorder.GetComponent<BorderScript>().dialogChoiceBorder = true;
                        firstButton = false;
                    }
                    go.GetComponent<Animator>().Play("dialoganswerin");
                }
                //make sure the options are counted for the correct placement of dialogue buttons
                number++;
                totalButtonHeight += go.GetComponent<Image>().rectTransform.sizeDelta.y;
                // Buttons appear one at a time, waitBetweenButtons apart.
                yield return new WaitForSeconds(waitBetweenButtons);

                //make the options border bigger
                if (currentOptionsBorder != null)
                {
                    if (useNewUI)
                    {
                        currentOptionsBorder.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(760f, totalButtonHeight);
                    }
                    else
                    {
                        currentOptionsBorder.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(1000f, totalButtonHeight);
                    }
                    // The border moves down half a button for each button added, so it stays
                    // centred on the growing column.
                    currentOptionsBorder.GetComponent<Image>().rectTransform.localPosition = new Vector2(currentOptionsBorder.GetComponent<Image>().rectTransform.localPosition.x, currentOptionsBorder.GetComponent<Image>().rectTransform.localPosition.y - (go.GetComponent<Image>().rectTransform.sizeDelta.y / 2));
                }
            }
        }
        // Number keys and the stick only work once every button has been placed.
        okPressNumber = true;
		
    }


    //last fallback of our button placement, makes sure all options are seen
    private void MakeSureAllOptionsSeen()
    {
        KillOrphans();
        int place = 0;
        currentOptionsBorder = Instantiate(optionsBorder, GUI.transform);
        currentOptionsBorder.GetComponent<BorderScript>().dialogChoiceBorder = true;
        currentOptionsBorder.tag = "optionsBorder";
        if (!useNewUI)
        {
            foreach (GameObject go in topicButtons)
            {
                if (go != null && go.GetComponent<Image>() != null)
                {
                    go.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(1000, -buttonHeight * place);
                    go.GetComponentInChildren<Text>().fontSize = settingsScript.fontSize;
                    go.GetComponentInChildren<Text>().rectTransform.sizeDelta = new Vector2(1000f, buttonHeight);
                    place++;
                    totalButtonHeight += go.GetComponent<Image>().rectTransform.sizeDelta.y;
                }
            }
            currentOptionsBorder.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(1000, place * buttonHeight);
            currentOptionsBorder.GetComponent<Image>().rectTransform.localPosition = new Vector2(0, 0);
        }
    }

    //reset, remove all
    private void RemoveTopics()
    {
        if (allOptions != null)
        {
            allOptions.Clear();
        }
        if (topicButtons != null)
        {
            foreach (GameObject go in topicButtons)
            {
                Destroy(go);
            }
        }
        lastWasBig = false;
        okPressNumber = false;
        hasPlacedFirstButton = false;
        showDialogOptions = false;
        Destroy(currentOptionsBorder);
        placingButtons = false;
    }

    //get the localized name or description of the NPC
    private void GetNPCname()
    {
        if (currentNPC != null)
        {
            currentNPCname = currentNPCTracker.NPCname;
            if (currentNPCTracker.nameKnown)
            {
                knownFacts.setFact(currentNPC.name + "name", true);
                opponentName.text = currentNPCname;
            }
            else
            {
                knownFacts.setFact(currentNPC.name + "name", false);
                NPCdescription = string.Empty;
                descriptionsForNPCs.TryGetValue(currentNPCTracker.gameObject.name, out NPCdescription);
                if(!string.IsNullOrEmpty(NPCdescription))
                {
                    // Drops the last character of the stored description text, which is the one
                    // left before the next entry's "+".
                    NPCdescription = NPCdescription.Substring(0,NPCdescription.Length -1);
                    opponentName.text = NPCdescription;
                }
            }
        }
    }
    //keyboard controls   
    private void TopicByNumber(int whichNumber)
    {
        if (okPressNumber && topicButtons[whichNumber] != null)
        {
            foreach (KeyValuePair<int, string> entry in allOptions)
            {
                if (entry.Value == topicButtons[whichNumber].gameObject.GetComponentInChildren<Text>().text.Substring(topicButtons[whichNumber].gameObject.GetComponentInChildren<Text>().text.IndexOf(":  ") + 3))
                {
                    thisChoice = entry.Key;
                }
            }
            currentDialog.ChooseChoiceIndex(thisChoice);
            AddLineToDictionary(topicButtons[whichNumber].gameObject.GetComponentInChildren<Text>().text.Substring(topicButtons[whichNumber].gameObject.GetComponentInChildren<Text>().text.IndexOf(":  ") + 3));
            NPCnoOfWords = 0;
            // Options are cleared before the next line is read, because reading it can start
            // building new ones.
            RemoveTopics();
            GetNextLine();
            didJustClothesComment = false;
        }
    }
    //mouse controls
    public void ChooseTopic(GameObject go)
    {
        foreach (KeyValuePair<int, string> entry in allOptions)
        {
            if (entry.Value == go.GetComponentInChildren<Text>().text.Substring(go.GetComponentInChildren<Text>().text.IndexOf(":  ") + 3))
            {
                thisChoice = entry.Key;
            }
        }
        currentDialog.ChooseChoiceIndex(thisChoice);
        AddLineToDictionary(go.GetComponentInChildren<Text>().text.Substring(go.GetComponentInChildren<Text>().text.IndexOf(":  ") + 3));
        // The word count starts again for each choice, so the voice-over length follows only the
        // next NPC reply.
        NPCnoOfWords = 0;
        RemoveTopics();
        GetNextLine();
        didJustClothesComment = false;   
    }
    //keep track of all lines said
    private void AddLineToDictionary(string whichLine)
    {
        int count = 0;
        noOfLinesPerNPC.TryGetValue(currentNPCname, out count);
        saidLinesPerNPC.Add(currentNPCname + count.ToString(), whichLine);
        count++;
        noOfLinesPerNPC.Remove(currentNPCname);
        noOfLinesPerNPC.Add(currentNPCname, count);
    }

    //if we have clicked on our own collider = walk off from dialogue!
    public void WalkAway()
    {
        // Works either through a click on the walk stopper, when the setting allows it, or always
        // in the new UI. Nothing happens while an exit is already running.
        if ((currentNPC != null && !isExiting && walkStopper.activeSelf && settingsScript.clickToWalkOff) || (useNewUI && currentNPC != null && !isExiting)) {
            // key_02 and key_04 can't be walked away from this way.
            if (currentNPC.name != "key_02" && currentNPC.name != "key_04")
            {
                // Jumps to the "goodbye" knot so the NPC gets a parting line before the exit.
                currentDialog.ChoosePathString("goodbye");
                if(currentDialog.canContinue)
                {
                    RemoveTopics();
                    GetNextLine();
                }
                StartCoroutine(ExitDialog());
            }
        }
    }
    /// <summary>
    /// Sets both flags so ExitDialog goes past its wait and closes straight away.
    /// </summary>
    public void ExitDialogueImmediately()
    {
        exitDialogueNow = true;
        goToOppLine = true;
        StartCoroutine(ExitDialog());
    }
    //exit dialogue = remove buttons
    public IEnumerator ExitDialog()
    {
        newIShoudGoButton.SetActive(false);
        isExiting = true;
		//remove choices
        RemoveTopics();
        //make sure that even if we've done something fast, we don't have random speechbubbles ruining the flow
        KillOrphans();
        // The Ink state is saved before any wait, so it is kept even if the exit is cut short.
        saveScript.SaveDialogueState(currentNPC.gameObject.name, currentDialog.state.ToJson());
        yield return new WaitUntil(() => goToOppLine == true);
        if (exitDialogueNow)
        {


            yield return new WaitForSeconds(0f);
            goToOppLine = true;
            isInDialog = false;
            if (currentNPC != null && openVendor && currentNPC.gameObject.GetComponent<VendorScript>() != null)
            {
                currentNPC.gameObject.GetComponent<VendorScript>().OpenMyContainer();
                openVendor = false;
            }
            StartCoroutine(ReallyExit());
        }else
        {
            yield return new WaitForSeconds(1f);
            newLeaveDialogueButton.SetActive(true);
        }
    }

    public void LeaveDialogue()
    {
        StartCoroutine(ReallyExit());
    }




    public IEnumerator ReallyExit()
    {
        
            // The 0.6 second wait matches the fade-out animation before the state is reset.
            newDialogueUI.GetComponent<Animator>().Play("dialogueUIFullOut");
        yield return new WaitForSeconds(0.6f);
        isInDialog = false;
        dialogOppTextFadeInTimeCurrent = 0;
        hasExited = true;
        cameraScript.DialogZoomIn(false);
        EngageNPC(currentNPC, false);
        // While a vendor window is open, the player is not set walking again.
        if (!guiscript.vendor.activeSelf)
        {
            moveScript.StopFromDialogWalking(false);
        }

        //make sure the walkstopper doesn't bother us anymore
        walkStopper.SetActive(false);
        moveScript.isInDialog = isInDialog;
        if (currentNPCAnimator != null)
        {
            currentNPCAnimator.SetBool("talking", false);
        }
        dialogWalkStopperArt.SetBool("InDialogue", false);
        isExiting = false;
        lineNo++;
        if (useNewUI)
        {
            newDialogueUI.SetActive(false);
        }
        if (setEndPopupOn)
        {
            StartCoroutine(SetEndEpisodePopupOn());
        }
        if (walkOffAfterDialogueEnds && currentNPC != null)
        {
            currentNPCTracker.WalkOffAfterDialogue();
        }
    }
    //destroy any active speechbubbles, needed for level changes
    public void DestroyCurrentDialog()
    {
        if(SceneManager.GetActiveScene().name != "main-menu")
        {
            if(currentSpeechBubble != null)
            {
                Destroy(currentSpeechBubble);
                Destroy(currentBubbleBorder);
            }
            RemoveTopics();
            KillOrphans();
        }
    }

    //destroy floating bubbles that might have been there due to animation
    public void KillOrphans()
    {
        BorderScript[] borders = FindObjectsOfType<BorderScript>();
        foreach (BorderScript border in borders)
        {
            if (border.dialogChoiceBorder)
            {
                Destroy(border.gameObject);
            }
        }
    }

    //make it look like we're not using dialogueItems if we're sitting around doing nothing
    public void HideDialogItems(bool truefalse)
    {
        if (useNewUI)
        {
            newDialogueUI.SetActive(!truefalse);
        }
        else
        {
            hidingDialogueItems = truefalse;
            if (currentOptionsBorder != null)
            {
                currentOptionsBorder.SetActive(!truefalse);
            }
            if (currentBubbleBorder != null)
            {
                currentBubbleBorder.SetActive(!truefalse);
            }
            if (currentSpeechBubble != null)
            {
                currentSpeechBubble.SetActive(!truefalse);
            }
            foreach (GameObject go in topicButtons)
            {
                if (go != null)
                {
                    go.SetActive(!truefalse);
                }
            }
        }
    }

    //leave dialogue and move the player to another area
    private IEnumerator MoveToArea(string whichArea, int whichNumber)
    {
        if(audioManager == null || analyticsScript == null)
        {
            FindScripts();
        }
        // The dialogue is closed and the audio time is saved before the scene changes, so music
        // can continue on the far side.
        ExitDialogueImmediately();
        audioManager.SaveCurrentTime();
        analyticsScript.LevelTransition(whichArea);
        yield return new WaitForSeconds(dialogOppTextFadeInTime);
        Animator fadeToBackAnimator = moveScript.gameObject.GetComponentInChildren<StateChanger>().gameObject.GetComponent<Animator>();
        fadeToBackAnimator.Play("fadeoutofscene");
        yield return new WaitForSeconds(0.6f);
        // The next level and the arrival point must be set before the loading screen, which reads
        // them from moveScript.
        moveScript.nextLevel = whichArea;
        moveScript.currentLevel = SceneManager.GetActiveScene().name;
        moveScript.moveToWhichNumber = whichNumber;
        SceneManager.LoadScene("loading-screen");
    }
    //open map
    private IEnumerator OpenMap()
    {
        // Waits until the talk is over (the map does not open during one), then gives the map before opening it.
        yield return new WaitUntil(() => !isInDialog);
        //make sure we have the map
        essential.SetEssentialItem("Map", true);
        travelMap.OpenTravelMap();
    }
    //open the episode store
    private IEnumerator OpenEpisodeStore()
    {
        // Opens only once the current line has been advanced.
        yield return new WaitUntil(() => goToOppLine == true);
        if (guiscript == null)
        {
            FindScripts();
        }
        dlcTracker.OpenEpisodeStore();
    }
    public void RemoveHasSaidLines()
    {
        saidLinesPerNPC.Clear();
    }
    IEnumerator SetEndEpisodePopupOn()
    {
        setEndPopupOn = false;
        yield return new WaitForSeconds(dialogOppTextFadeInTime + 1f);
        guiscript.SetEndEpisodePopup(true);
    }

    IEnumerator ShowLowGUI(bool truefalse)
    {
        if (truefalse)
        {
            yield return new WaitForSeconds(0.41f);
        }
        else
        {
            newDialogueUILower.GetComponent<Animator>().Play("dialogueUILowerOut");
            yield return new WaitForSeconds(0.4f);
        }
        newDialogueUILower.SetActive(truefalse);
    }
}

/*
 * Runs the game's on-screen interface from one component. It opens and closes the journal,
 * inventory, pause, settings, container, vendor, art, mirror, book and popup panels, reads menu
 * keys each frame, and starts scene changes from the menus. Initiate must run first, because it
 * looks up the other game scripts that most methods then read or call, such as SettingsScript,
 * EssentialItems, AudioManager, MoveScript and InventoryScript. Panels share the closeUIBG
 * backdrop and the menuOpen flag, which SetMenuOpen copies to MoveScript. Most openers call
 * CloseAll before showing their own panel, and Update re-shows the GUI in gameplay scenes and
 * times out inspect text.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class GUIScript : MonoBehaviour {

    public GameObject pauseMenu;
    public GameObject logMenu;
    public GameObject hintBookmarkFront;
    public GameObject hintBookmarkBack;
    public GameObject inventoryMenu;

    /// <summary>
    /// Set through SetMenuOpen, which also copies it to MoveScript.menuOpen; CompanionSelectOpen
    /// writes it directly instead.
    /// </summary>
    public bool menuOpen = false;
    public GameObject logoOverlay;

    public Animator inventoryButtonAnimator;
    public Animator tasklogButtonAnimator;

    public GameObject walletButton;
    public GameObject keyButton;
    public GameObject outfitButton;
    public GameObject mapButton;

    public GameObject bagIcon;
    public GameObject walletIcon;
    public GameObject keyIcon;
    public GameObject outfitIcon;

    public GameObject bagVendorIcon;
    public GameObject walletVendorIcon;
    public GameObject keyVendorIcon;
    public GameObject outfitVendorIcon;

    public GameObject bagContainerIcon;
    public GameObject walletContainerIcon;
    public GameObject keyContainerIcon;
    public GameObject outfitContainerIcon;

    //GUI
    public Text settingsTitle;
    public Text languageLable;
    
    public Text tasksTitle;
    public Text completedTasksLable;
    public Text currentTasksLable;

    /// <summary>
    /// Holds the localized UI strings in file order, filled by ChangeGUILanguage; it is cleared and
    /// refilled on each call, so each index stays tied to the order of entries in the language
    /// file.
    /// </summary>
    public List<string> allGUITexts;
    Text[] allGUIItems;

    public GameObject allGUI;

    // Container Stuff
    public GameObject container;
    public Text containerName;

    // Vendor Stuff
    public GameObject vendor;
    public Text vendorName;


    /// <summary>
    /// inspectOpen is public and not set in this class; while it is true, Update counts
    /// inspectWaitTime up and closes the inspect text once it passes inspectTime seconds.
    /// </summary>
    public bool inspectOpen = false;
    public bool dialogOpen = false;
    /// <summary>
    /// Set by HoverBox; while true, the inspect timer keeps counting but cannot close the text.
    /// </summary>
    public bool hoveringDialogBox = false;
    public float inspectTime;
    float inspectWaitTime;

    int selectedMMButton;

    /// <summary>
    /// Filled by AllMenuButtons with the buttons tagged as main menu buttons, in the order
    /// FindObjectsOfType returns them.
    /// </summary>
    Button[] mmButtons = new Button[8];
    Button startButton;
    GUIStyle style = new GUIStyle();
    bool namechoiceopen;

    public Animator saveGameAnimator;

    /// <summary>
    /// Shared backdrop behind open panels; the openers turn it on, and the closers, including
    /// CloseAll, turn it off.
    /// </summary>
    public GameObject closeUIBG;
    public GameObject saveGamePopup;

    public Image[] consoleButtons;

    public GameObject mobileButtonPanel;

    // Description Stuff
    GameObject thisItemDesc;
    public GameObject itemDescription;
    
    public GameObject ingameGUI;
    /// <summary>
    /// Frame cloned by InspectSomething under the current description box (thisItemDesc); Update
    /// keeps its position and size matched to that box.
    /// </summary>
    GameObject bubbleBorder;

    public GameObject backpackGUI;
    public GameObject walletGUI;
    public GameObject keychainGUI;
    public GameObject outfitGUI;
    public GameObject mapGUI;

    public GameObject walletCoins;

    // Companion stuff

    public GameObject companionSelectPopup;
    public Image oldCompanionImage;
    public Image newCompanionImage;
    public Text moneyText;

    public GameObject artViewPanel;
    public GameObject mirrorViewPanel;
    public Image artViewArt;
    public Image artViewDescImage;
    public Text artViewDesc;

    public GameObject bookReadPanel;
    public Text leftBookText;
    public Text rightBookText;
    public Image leftBookImage;
    public Image rightBookImage;

    /// <summary>
    /// When true, Update reads no menu, journal, map, inventory, overlay or quicksave keys; set
    /// through StopKeybindings.
    /// </summary>
    public bool stopKeybindings = false;

    // Mobile Stuff

    bool hasFixedMobileInventory = false;

    // Settings

    public GameObject settingsMenuPrefab;
    /// <summary>
    /// Live instance of settingsMenuPrefab, or null when no settings menu is open; the menu key
    /// closes it through SettingsMenuScript.CloseSettings, and CloseAll destroys it.
    /// </summary>
    public GameObject currentSettingsMenu;
    public GameObject discardPopup;
    public Image discardImage;

    public GameObject endEpisodePopup;

    public Animator newTopicAnimator;

    SettingsScript settingsScript;
    PuzzleScript puzzleScript;
    InventoryScript inventoryScript;
    JournalManager questLog;
    MoveScript moveScript;
    DialogScript dialogScript;
    InteractScript interactScript;
    AudioManager audioManager;
    EssentialItems essentials;
    SaveScript saveScript;
    public TravelMapScript travelMap;
    KnownFacts knownFacts;
    AreaInventory areaInventory;
    AchievementScript achievementScript;



    /// <summary>
    /// Sets up the GUI for the current scene. FindScripts runs first because every later step reads
    /// its references, such as settingsScript and essentials. In the main menu and the intro
    /// cinematic the whole GUI is hidden; elsewhere SetAllOpen(true) shows it and runs CloseAll, so
    /// play starts with no panel open.
    /// </summary>
    public void Initiate()
    {
        FindScripts();

        if (SceneManager.GetActiveScene().name == "main-menu" || SceneManager.GetActiveScene().name == "intro-cinematic") {
            SetAllOpen(false);
        } else {
            SetAllOpen(true);
        }

        ChangeGUILanguage();
        closeUIBG.SetActive(false);

        style.richText = true;

        // Console builds select the start button so a controller has focus, and hide the on-screen
        // button panel; every other build shows that panel.
        if (settingsScript.isConsoleBuild)
        {
            AllMenuButtons(true);
            mobileButtonPanel.SetActive(false);

        }
        else
        {
            mobileButtonPanel.SetActive(true);
        }


        // Button states follow what the player owns: the backpack animator parameter, the task log
        // button animation and the map button's visibility.
        SetBackpackGUIButton();
        SetTasklogGUIButton();
        SetMapGUIButton();

        // overlay on startup is too laggy, had to turn it off
        logoOverlay.SetActive(false);



    }

    /// <summary>
    /// Caches the scene's other game scripts by type. A field is null when no such object exists,
    /// so methods that can run around a scene change (Continue, GoToLevel, SetMenuOpen and others)
    /// check for null and search again.
    /// </summary>
    void FindScripts()
    {
        settingsScript = FindObjectOfType<SettingsScript>();
        puzzleScript = FindObjectOfType<PuzzleScript>();
        inventoryScript = FindObjectOfType<InventoryScript>();
        questLog = FindObjectOfType<JournalManager>();
        moveScript = FindObjectOfType<MoveScript>();
        dialogScript = FindObjectOfType<DialogScript>();
        interactScript = FindObjectOfType<InteractScript>();
        audioManager = FindObjectOfType<AudioManager>();
        essentials = FindObjectOfType<EssentialItems>();
        saveScript = FindObjectOfType<SaveScript>();
        travelMap = FindObjectOfType<TravelMapScript>();
        knownFacts = FindObjectOfType<KnownFacts>();
        areaInventory = FindObjectOfType<AreaInventory>();
        achievementScript = FindObjectOfType<AchievementScript>();
    }

    /// <summary>
    /// Runs once per frame in four stages: restore the GUI in gameplay scenes, time out inspect
    /// text, read menu keys, and keep the inspect bubble in step with its description box.
    /// </summary>
    void Update()
    {
        // Toggle GUI items on

        if (!allGUI.activeSelf)
        {
            // The GUI stays hidden only in the main menu, intro cinematic, loading screen and
            // credits. In any other scene, if allGUI was hidden, it is shown again the next frame
            // through SetAllOpen, which also runs CloseAll.
            if (SceneManager.GetActiveScene().name != "main-menu") {
                if (SceneManager.GetActiveScene().name != "intro-cinematic") {
                    if (SceneManager.GetActiveScene().name != "loading-screen") {
                        if (SceneManager.GetActiveScene().name != "credits") {
                            SetAllOpen(true);
                        }
                    }
                }
            }
                
        }

        if (inspectOpen)
        {
            inspectWaitTime += Time.deltaTime;
            // Example: with inspectTime 3, the text closes on the first frame after more than 3
            // seconds have been counted. Hovering the box or an open dialog only holds off the
            // close; the counter keeps growing, so the close happens on the first frame after both
            // conditions clear.
            if(inspectWaitTime > inspectTime && !hoveringDialogBox && !dialogOpen)
            {
                DialogInspectExit();
            }
        }

        // keyHandled lets at most one of the menu, journal, map, inventory and overlay keys act in
        // a frame, checked in that order; quicksave is checked last and only if none of them
        // acted.
        bool keyHandled = false;

        // Console builds read the console key bindings. Other builds read the keyboard and mouse
        // bindings unless they are mobile builds, which read no keys here; stopKeybindings turns
        // off both branches.
        if (settingsScript.isConsoleBuild && !stopKeybindings) {
            if (Input.GetKeyDown(settingsScript.consoleMenuKey))
            {
                if (SceneManager.GetActiveScene().name != "main-menu") {
                    if (SceneManager.GetActiveScene().name != "intro-cinematic") {
                        if (SceneManager.GetActiveScene().name != "loading-screen") {
                            if (SceneManager.GetActiveScene().name != "credits") {
                                // The menu key first closes an open settings menu; only when there
                                // is none does it toggle the pause menu.
                                if (currentSettingsMenu != null) {
                                    currentSettingsMenu.GetComponent<SettingsMenuScript>().CloseSettings();
                                } else {
                                    PauseMenu();
                                }
                                keyHandled = true;
                            }
                        }
                    }
                }

            }
            if (!keyHandled && Input.GetKeyDown(settingsScript.consoleJournalKey))
            {
                if (SceneManager.GetActiveScene().name != "main-menu") {
                    if (SceneManager.GetActiveScene().name != "intro-cinematic") {
                        if (SceneManager.GetActiveScene().name != "loading-screen") {
                            if (SceneManager.GetActiveScene().name != "credits") {
                                // Without the journal this key does nothing, and keyHandled stays
                                // false so a later key in the same frame can still act.
                                if (essentials.hasJournal) {
                                    OpenLog();
                                    keyHandled = true;
                                }
                            }
                        }
                    }
                }
            }
            if (!keyHandled && Input.GetKeyDown(settingsScript.consoleInventoryKey))
            {
                if (SceneManager.GetActiveScene().name != "main-menu") {
                    if (SceneManager.GetActiveScene().name != "intro-cinematic") {
                        if (SceneManager.GetActiveScene().name != "loading-screen") {
                            if (SceneManager.GetActiveScene().name != "credits") {
                                if (essentials.hasBackpack) {
                                    Inventory();
                                    keyHandled = true;
                                }
                            }
                        }
                    }
                }
            }
            if (!keyHandled && Input.GetKeyDown(settingsScript.consoleOverlayToggleKey)) {
                if (SceneManager.GetActiveScene().name != "main-menu") {
                    if (SceneManager.GetActiveScene().name != "intro-cinematic") {
                        if (SceneManager.GetActiveScene().name != "loading-screen") {
                            if (SceneManager.GetActiveScene().name != "credits") {
                                // Overlay is off for now because of performance issues 
                                keyHandled = true;
                            }
                        }
                    }
                }
            }
            if (!keyHandled && Input.GetKeyDown(settingsScript.consoleQuicksaveKey)) {
                if (SceneManager.GetActiveScene().name != "main-menu") {
                    if (SceneManager.GetActiveScene().name != "intro-cinematic") {
                        if (SceneManager.GetActiveScene().name != "loading-screen") {
                            if (SceneManager.GetActiveScene().name != "credits") {
                                // Quicksave needs no item and saves in any gameplay scene.
                                saveScript.SaveState();
                            }
                        }
                    }
                }
            }


        }
        else if (!settingsScript.isMobileBuild && !stopKeybindings)
        {
            // Same order as the console branch, with an extra map key that opens the travel map
            // once the player has the map.
            if (Input.GetKeyDown(settingsScript.keyMouseMenuKey))
            {
                if (SceneManager.GetActiveScene().name != "main-menu") {
                    if (SceneManager.GetActiveScene().name != "intro-cinematic") {
                        if (SceneManager.GetActiveScene().name != "loading-screen") {
                            if (SceneManager.GetActiveScene().name != "credits") {
                                if (currentSettingsMenu != null) {
                                    currentSettingsMenu.GetComponent<SettingsMenuScript>().CloseSettings();
                                } else {
                                    PauseMenu();
                                }
                                keyHandled = true;
                            }
                        }
                    }
                }
            }
            if (!keyHandled && Input.GetKeyDown(settingsScript.keyMouseJournalKey))
            {
                if (SceneManager.GetActiveScene().name != "main-menu") {
                    if (SceneManager.GetActiveScene().name != "intro-cinematic") {
                        if (SceneManager.GetActiveScene().name != "loading-screen") {
                            if (SceneManager.GetActiveScene().name != "credits") {
                                if (essentials.hasJournal) {
                                    OpenLog();
                                    keyHandled = true;
                                }
                            }
                        }
                    }
                }

            }
            if (!keyHandled && Input.GetKeyDown(settingsScript.keyMouseMapKey))
            {
                if (SceneManager.GetActiveScene().name != "main-menu") {
                    if (SceneManager.GetActiveScene().name != "intro-cinematic") {
                        if (SceneManager.GetActiveScene().name != "loading-screen") {
                            if (SceneManager.GetActiveScene().name != "credits") {
                                if (essentials.hasMap) {
                                    travelMap.OpenTravelMap();
                                    keyHandled = true;
                                }
                            }
                        }
                    }
                }
            }
            if (!keyHandled && Input.GetKeyDown(settingsScript.keyMouseInventoryKey))
            {
                if (SceneManager.GetActiveScene().name != "main-menu") {
                    if (SceneManager.GetActiveScene().name != "intro-cinematic") {
                        if (SceneManager.GetActiveScene().name != "loading-screen") {
                            if (SceneManager.GetActiveScene().name != "credits") {
                                if (essentials.hasBackpack) {
                                    Inventory();
                                    keyHandled = true;
                                }
                            }
                        }
                    }
                }
            }
            if (!keyHandled && Input.GetKeyDown(settingsScript.keyMouseOverlayToggleKey))
            {
                if (SceneManager.GetActiveScene().name != "main-menu") {
                    if (SceneManager.GetActiveScene().name != "intro-cinematic") {
                        if (SceneManager.GetActiveScene().name != "loading-screen") {
                            if (SceneManager.GetActiveScene().name != "credits") {
                                keyHandled = true;
                            }
                        }
                    }
                }
            }
            if (!keyHandled && Input.GetKeyDown(settingsScript.keyMouseQuicksaveKey))
            {
                if (SceneManager.GetActiveScene().name != "main-menu") {
                    if (SceneManager.GetActiveScene().name != "intro-cinematic") {
                        if (SceneManager.GetActiveScene().name != "loading-screen") {
                            if (SceneManager.GetActiveScene().name != "credits") {
                                saveScript.SaveState();
                            }
                        }
                    }
                }
            }

        }


        // Update inspec item description boxes
        if (bubbleBorder != null)
        {
            if (thisItemDesc != null)
            {
                // Each frame the border takes its position from the description's text and its
                // size from the description's image, so it follows any change in the box.
                bubbleBorder.GetComponent<Image>().rectTransform.localPosition = thisItemDesc.GetComponentInChildren<Text>().rectTransform.localPosition;
                bubbleBorder.GetComponent<Image>().rectTransform.sizeDelta = thisItemDesc.GetComponentInChildren<Image>().rectTransform.sizeDelta;
            }
            else
            {
                // When the description box is gone, its leftover border is removed.
                Destroy(bubbleBorder);
            }
        }
    }


    /// <summary>
    /// Collects the main menu buttons by tag into mmButtons. With true, the button tagged
    /// mainMenuButtonStart is stored as startButton and selected, so controller input has a focus;
    /// with false, the EventSystem selection is cleared, leaving nothing selected.
    /// </summary>
    public void AllMenuButtons(bool truefalse)
    {
        Button[] buttons = FindObjectsOfType<Button>();


        int i = 0;
        foreach(Button button in buttons)
        {
            
            if (button.gameObject.tag == "mainMenuButton" || button.gameObject.tag == "mainMenuButtonStart")
            {

                
                mmButtons[i] = button;
                if (button.gameObject.tag == "mainMenuButtonStart" && truefalse)
                {
                    startButton = button;
                    button.Select();
                } 
                else if (!truefalse) {
                    GameObject eventSystem = GameObject.Find("EventSystem");
                    eventSystem.GetComponent<EventSystem>().SetSelectedGameObject(null);
                }
                i++;

            }

        }

    }

    public void ConsoleButtonsOnOff(bool truefalse)
    {
    }


    void OverLayToggle()
    {
        if (logoOverlay.activeSelf)
        {
            logoOverlay.SetActive(false);
        }
        else
        {
            logoOverlay.SetActive(true);
        }

    }
    /// <summary>
    /// true shows allGUI if it is set, rebuilds allGUIItems from the title and label texts, and
    /// closes the panels through CloseAll; false only hides allGUI and leaves the panels as they
    /// were.
    /// </summary>
    public void SetAllOpen(bool truefalse)
    {
        if (truefalse)
        {
            if(allGUI != null)
            {
                allGUI.SetActive(true);
            }

            allGUIItems = new Text[]
            {
                settingsTitle,
                languageLable,

                tasksTitle,


                null,
                null,
                null
            };

            CloseAll();

        } else
        {
            allGUI.SetActive(false);
        }


        
          
    }

    /// <summary>
    /// Closes the panels and resets the interaction state. It does nothing in the main menu, while
    /// audioManager is still null, or while an item is being dragged, so a drag in progress keeps
    /// its panel. Each close sound plays only for a panel that was open.
    /// </summary>
    public void CloseAll()
    {
        if (SceneManager.GetActiveScene().name != "main-menu" && audioManager != null && !inventoryScript.isDragging) {
            if (logMenu.activeSelf) {
                logMenu.SetActive(false);
                audioManager.PlayPitchedSFX("bookclose");

            }

            if (bookReadPanel.activeSelf) {
                bookReadPanel.SetActive(false);
                audioManager.PlayPitchedSFX("bookclose");
            }

            if (inventoryMenu.activeSelf) {
                inventoryMenu.SetActive(false);
                audioManager.PlayPitchedSFX("bag");
            }

            if (pauseMenu.activeSelf) {
                pauseMenu.SetActive(false);
                audioManager.PlayPitchedSFX("menuclose");
            }

            if (currentSettingsMenu != null) {
                Destroy(currentSettingsMenu);
            }

            // A container or vendor is first closed through InventoryScript and only then marked
            // closed, so its closing step runs while it is still flagged open.
            if (container.activeSelf) {
                container.SetActive(false);
                inventoryScript.ContainerClosing();
                inventoryScript.containerOpen = false;
            }

            if (vendor.activeSelf) {
                vendor.SetActive(false);
                inventoryScript.VendorClosing();
                inventoryScript.vendorOpen = false;
            }

            // After the panels, movement and interaction are released: interact markers off,
            // puzzle flags cleared on both scripts, walking allowed again, hover text cleared and
            // later the cursor reset.
            moveScript.SetInteractMarkers(false);

            CloseArtViewer();
            CloseMirror();

            travelMap.CloseTravelMap();

            SetMenuOpen(false);

            closeUIBG.SetActive(false);
            puzzleScript.isInPuzzle = false;
            moveScript.isInPuzzle = false;
            moveScript.StopFromDialogWalking(false);
            interactScript.SetHoverText(null);
            companionSelectPopup.SetActive(false);

            // FindObjectOfType returns one description, so at most one box is removed per call.
            if (FindObjectOfType<ItemDescription>() != null) {
                Destroy(FindObjectOfType<ItemDescription>().gameObject);
            }

            if (saveGamePopup.activeSelf) {
                saveGamePopup.SetActive(false);
            }

            // SetEndEpisodePopup plays the "paper" sound and checks for achievements, so it runs
            // only when the popup is open.
            if (endEpisodePopup.activeSelf) {
                SetEndEpisodePopup(false);
            }

            interactScript.SetCursor("standard");
        }
        

        

    }

    /// <summary>
    /// Toggles the journal. Closing hides it, clears the puzzle flags, shows dialog items again if
    /// a dialog is running and lets the player walk. Opening needs the journal item; it runs
    /// CloseAll first and then hides the inventory and pause menu directly, which still hides them
    /// when CloseAll returns early during a drag.
    /// </summary>
    public void OpenLog()
    {
        if (logMenu.activeSelf) {
            logMenu.SetActive(false);
            closeUIBG.SetActive(false);
            if (puzzleScript.isInPuzzle) {
                puzzleScript.isInPuzzle = false;
                moveScript.isInPuzzle = false;
            }
            if (dialogScript.isInDialog) {
                dialogScript.HideDialogItems(false);
            }
            audioManager.PlayPitchedSFX("bookclose");
            moveScript.StopFromDialogWalking(false);
            SetMenuOpen(false);

        } else {
            if (essentials.hasJournal) {

                CloseAll();
                logMenu.SetActive(true);
                inventoryMenu.SetActive(false);
                pauseMenu.SetActive(false);
                closeUIBG.SetActive(true);
                SetMenuOpen(true);
                if (dialogScript.isInDialog) {
                    dialogScript.HideDialogItems(true);
                }
                audioManager.PlayPitchedSFX("bookopen");
                moveScript.StopFromDialogWalking(true);
                // The task log is written and its alert cleared before font sizes are applied, so
                // the new text gets the current size.
                questLog.WriteCurrentTaskLog();
                questLog.RemoveAlert();
                questLog.ToDo();
                settingsScript.SetAllFontSizes();
            }
        }
    }
    /// <summary>
    /// Toggles the inventory. The close branch runs only when no vendor is shown; with a vendor
    /// open, the call takes the open branch, whose CloseAll closes the vendor and the inventory
    /// before the inventory is shown again on its own.
    /// </summary>
    public void Inventory()
    {
        // If the reference was never set, the panel is found among this object's children,
        // inactive ones included.
        if (inventoryMenu == null)
        {
            inventoryMenu = GetComponentInChildren<InventoryMenu>(true).gameObject;
        }



        if (inventoryMenu.activeSelf && !vendor.activeSelf)
        {
            inventoryMenu.SetActive(false);
            SetMenuOpen(false);
            closeUIBG.SetActive(false);
            
            if (dialogScript.isInDialog) {
                dialogScript.HideDialogItems(false);
            }
            moveScript.StopFromDialogWalking(false);

            if (inventoryScript.containerOpen)
            {
                // The sound follows InventoryScript.containerOpen: a slide sound when a container
                // was open, the bag sound otherwise.
                audioManager.PlayPitchedSFX("slideclose");
            } else
            {
                audioManager.PlayPitchedSFX("bag");
            }

            
            // An open container is closed (and its content saved) before it is hidden.
            if (container.activeSelf) {
                container.SetActive(false);
                inventoryScript.ContainerClosing();
            }
            container.SetActive(false);
            vendor.SetActive(false);

        }
        else
        {
            CloseAll();

            inventoryMenu.SetActive(true);
            // The item grid is rebuilt and materials set on each open, and the eat popup is hidden
            // so one left from an earlier open does not reappear.
            inventoryScript.CreateInventory();
            inventoryScript.SetMaterials();
            inventoryScript.eatItemPopup.SetActive(false);

            logMenu.SetActive(false);
            pauseMenu.SetActive(false);
            closeUIBG.SetActive(true);

            essentials.TurnOnOff();
           
            // ContainerClosing runs here whenever no container panel is showing, which after
            // CloseAll is the usual case.
            if (!container.activeSelf) {
                inventoryScript.ContainerClosing();
            }
            
            SetInventoryUIOnOff();
            SetMenuOpen(true);

            if (puzzleScript.isInPuzzle)
            {
                puzzleScript.isInPuzzle = false;
            }
            
            if (dialogScript.isInDialog) {
                dialogScript.HideDialogItems(true);
            }
            moveScript.StopFromDialogWalking(true);

            interactScript.SetHoverText(null);

            if (inventoryScript.containerOpen)
            {
                audioManager.PlayPitchedSFX("slideopen");
            } else
            {
                audioManager.PlayPitchedSFX("bag");
            }

            

            // Mobile builds resize the panel to 1000 by 900 and switch off the objects marked
            // offWhenIsMobileBuild only once per component lifetime, guarded by
            // hasFixedMobileInventory; other builds set 1470 by 900 on each open.
            if (settingsScript.isMobileBuild)
            {
                if (!hasFixedMobileInventory)
                {
                    inventoryMenu.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(1000f, 900f);
                    OnOffAtScenelaunch[] itemsOffInMobile = FindObjectsOfType<OnOffAtScenelaunch>();
                    foreach (OnOffAtScenelaunch item in itemsOffInMobile)
                    {
                        if (item.setStateDependingOn.ToString() == "offWhenIsMobileBuild")
                        {
                            item.SetMeOnOff();
                        }

                    }
                    hasFixedMobileInventory = true;
                }
            } else
            {
                inventoryMenu.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(1470f, 900f);
            }


            // The discard popup starts hidden on each open; OpenDiscardPopup shows it.
            discardPopup.SetActive(false);
        }
        

    }

	public void OpenDiscardPopup()
	{
        discardPopup.SetActive(true);
	}

    /// <summary>
    /// Shows the four owned-item panels and sets the images tagged border in each: alpha 1 when the
    /// player owns that item, 0.2 when not. Example: with a backpack but no wallet, backpack
    /// borders draw fully and wallet borders at a fifth of their opacity. The panels stay active
    /// either way; only the border look changes.
    /// </summary>
    public void SetInventoryUIOnOff()
    {
        backpackGUI.SetActive(true);
        keychainGUI.SetActive(true);
        walletGUI.SetActive(true);
        outfitGUI.SetActive(true);


        Image[] images = backpackGUI.GetComponentsInChildren<Image>();

        if (essentials.hasBackpack)
        {
            foreach (Image image in images)
            {
                if (image.gameObject.tag == "border")
                {
                    image.color = new Color(1f, 1f, 1f, 1f);
                }
            }
        }
        else
        {
            foreach (Image image in images)
            {
                if (image.gameObject.tag == "border")
                {
                    image.color = new Color(1f, 1f, 1f, 0.2f);
                }
            }
        }

        images = keychainGUI.GetComponentsInChildren<Image>();

        if (essentials.hasKeychain)
        {
            foreach (Image image in images)
            {
                if (image.gameObject.tag == "border")
                {
                    image.color = new Color(1f, 1f, 1f, 1f);
                }
            }
        }
        else
        {
            foreach (Image image in images)
            {
                if (image.gameObject.tag == "border")
                {
                    image.color = new Color(1f, 1f, 1f, 0.2f);
                }
            }
        }

        images = walletGUI.GetComponentsInChildren<Image>();

        if (essentials.hasWallet)
        {
            foreach (Image image in images)
            {
                if (image.gameObject.tag == "border")
                {
                    image.color = new Color(1f, 1f, 1f, 1f);
                }
            }
        }
        else
        {
            foreach (Image image in images)
            {
                if (image.gameObject.tag == "border")
                {
                    image.color = new Color(1f, 1f, 1f, 0.2f);
                }
            }
        }

        images = outfitGUI.GetComponentsInChildren<Image>();

        if (essentials.hasOutfit)
        {
            foreach (Image image in images)
            {
                if (image.gameObject.tag == "border")
                {
                    image.color = new Color(1f, 1f, 1f, 1f);
                }
            }
        }
        else
        {
            foreach (Image image in images)
            {
                if (image.gameObject.tag == "border")
                {
                    image.color = new Color(1f, 1f, 1f, 0.2f);
                }
            }
        }
        

    }

    /// <summary>
    /// Has three outcomes. An open pause menu is closed. If another panel (journal, inventory,
    /// container, vendor, art view, travel map or book) is open, CloseAll closes it and the pause
    /// menu stays shut, so a second press is needed to pause. Otherwise the pause menu opens.
    /// </summary>
    public void PauseMenu()
    {

        if (pauseMenu.activeSelf)
        {
            pauseMenu.SetActive(false);

            SetMenuOpen(false);
            closeUIBG.SetActive(false);
            audioManager.PlayPitchedSFX("menuclose");
            moveScript.StopFromDialogWalking(false);

            closeUIBG.SetActive(false);

        }
        else if (logMenu.activeSelf || inventoryMenu.activeSelf || container.activeSelf || vendor.activeSelf || artViewPanel.activeSelf || travelMap.travelMap.activeSelf || bookReadPanel.activeSelf)
        {
            CloseAll();
        }
        else
        {
            CloseAll();

            pauseMenu.SetActive(true);

            // The first button in the pause menu is selected so controller or keyboard navigation
            // starts there.
            Button pauseMenuButton = pauseMenu.gameObject.GetComponentInChildren<Button>();
            pauseMenuButton.Select();

            saveGamePopup.SetActive(false);

            closeUIBG.SetActive(true);

            SetMenuOpen(true);

            travelMap.CloseTravelMap();

            if (puzzleScript.isInPuzzle)
            {
                puzzleScript.isInPuzzle = false;
            }

            interactScript.SetHoverText(null);
         


            audioManager.PlayPitchedSFX("menuopen");
            moveScript.StopFromDialogWalking(true);
            closeUIBG.SetActive(true);

            // A running dialogue is ended at once here, while the journal and inventory only hide
            // its items.
            if (dialogScript.isInDialog) {
                dialogScript.ExitDialogueImmediately();
            }

            if (FindObjectOfType<ItemDescription>() != null) {
                Destroy(FindObjectOfType<ItemDescription>().gameObject);
            }


        }
        
    }


    /// <summary>
    /// Calls PauseMenu, which toggles: an open pause menu is closed, otherwise panels are closed
    /// and the pause menu opens. The settings prefab is then created under allGUI and kept in
    /// currentSettingsMenu, which the menu key and CloseAll use to close it.
    /// </summary>
    public void Settings()
	{
		PauseMenu();
        

        currentSettingsMenu = Instantiate(settingsMenuPrefab, allGUI.transform);
        currentSettingsMenu.GetComponent<SettingsMenuScript>().OpenSettings();
        SetMenuOpen(true);
        closeUIBG.SetActive(true);

    }

    /// <summary>
    /// Stores the flag here and on MoveScript, finding MoveScript if it is missing, clears hover
    /// text and removes one item description. Puzzle mode is cleared only when puzzleScript is
    /// already cached; when it is null the call just finds it, so the flag is cleared from the next
    /// call on.
    /// </summary>
    public void SetMenuOpen(bool truefalse)
    {
        menuOpen = truefalse;
        interactScript.SetHoverText(null);
        if (moveScript == null)
        {
            moveScript = FindObjectOfType<MoveScript>();
        }
        moveScript.menuOpen = menuOpen;

        if (FindObjectOfType<ItemDescription>() != null)
        {
            Destroy(FindObjectOfType<ItemDescription>().gameObject);
        }

        if (puzzleScript != null) {
            if (puzzleScript.isInPuzzle) {
                puzzleScript.isInPuzzle = false;
            }
        } else {
            puzzleScript = FindObjectOfType<PuzzleScript>();
        }

    }

	/// <summary>
	/// Reloads allGUITexts from the Resources text asset named Localization/ui_ followed by
	/// settingsScript.currentLanguage, splitting its text at '+' characters.
	/// </summary>
	public void ChangeGUILanguage()
    {

        allGUITexts.Clear();

        TextAsset textfile = Resources.Load("Localization/ui_" + settingsScript.currentLanguage) as TextAsset;

        char character;

        int charCounter = 0;
        int entryCounter = 0;
        string currentText = string.Empty;

        string captionText = textfile.text;
        for (int i = 0; i < captionText.Length; i++)
        {
            character = captionText[i];
            // A '+' starts a new entry. Text before the first '+' is dropped, because nothing is
            // added while entryCounter is 0. Example: "x+Pause+Quit" gives ["Pause", "Quit"].
            if(character.ToString() == "+")
            {
                if(entryCounter != 0)
                {
                    allGUITexts.Add(currentText);
                }
                entryCounter++;
                currentText = string.Empty;
                charCounter = 0;
            } else
            {
                currentText += character.ToString();
            }
            charCounter++;
        }
        // The text after the last '+' is added after the loop, so a file ending in '+' gives an
        // empty last entry. Example: "+A+" gives ["A", ""].
        allGUITexts.Add(currentText);
    }

    /// <summary>
    /// Shows inspectText in a new description box under the in-game GUI, replacing one existing
    /// box. The box gets the current font size and a reference to myObject, and a clone of the
    /// dialog bubble border is added inside it with its tail hidden; Update then keeps that border
    /// matched to the box. inspectOpen is not set here.
    /// </summary>
    public void InspectSomething (string inspectText, GameObject myObject)
    {
        
        if (FindObjectOfType<ItemDescription>() != null)
        {
            Destroy(FindObjectOfType<ItemDescription>().gameObject);
        }

        if (ingameGUI == null)
        {
            ingameGUI = FindObjectOfType<IngameGUI>().gameObject;
        }
        thisItemDesc = Instantiate(itemDescription, ingameGUI.transform);
        
        // Cut out the #
        thisItemDesc.GetComponentInChildren<Text>().text = inspectText.Substring(0, inspectText.Length-1);
        thisItemDesc.GetComponentInChildren<Text>().fontSize = settingsScript.fontSize;

        thisItemDesc.GetComponent<ItemDescription>().SetMyObject(myObject);

        bubbleBorder = Instantiate(dialogScript.bubbleBorder, thisItemDesc.transform);
        bubbleBorder.GetComponentInChildren<TailFinder>().gameObject.SetActive(false);

    }

    /// <summary>
    /// Clears both flags and resets the timer, so the next inspect counts from zero. The
    /// description box itself is not destroyed here.
    /// </summary>
    public void DialogInspectExit()
    {

        inspectOpen = false;
        dialogOpen = false;
        inspectWaitTime = 0f;
        audioManager.PlayPitchedSFX("slideclose");

    }




	public void NameChoiceOpen()
	{
        StartGame();
	}


    /// <summary>
    /// Loads the save first, then uses its activeScene both as the next level and to find the area
    /// tag: the key of the first entry in areaInventory.areaTagScene whose scene matches. With no
    /// match the tag stays empty. The loading screen scene is loaded last, after nextLevel has been
    /// set.
    /// </summary>
    public void Continue()
    {
        saveScript.LoadSave();

        if (audioManager == null)
        {
            audioManager = FindObjectOfType<AudioManager>();
        }
        audioManager.PlayPitchedSFX("select");

        if (moveScript == null)
        {
            moveScript = FindObjectOfType<MoveScript>();
        }
        moveScript.nextLevel = saveScript.activeScene;

        string currentTag = string.Empty;

        // FindScripts refreshes every cached reference, not only areaInventory, and runs only when
        // areaInventory is missing.
        if (areaInventory == null) {
            FindScripts();
        }

        foreach (KeyValuePair<string, string> area in areaInventory.areaTagScene) {
            if (area.Value == saveScript.activeScene) {
                currentTag = area.Key;
                break;
            }
        }
        travelMap.SetCurrentAreaName(currentTag);

        SceneManager.LoadScene("loading-screen");
    }

    /// <summary>
    /// Begins a new game: resets puzzle state, said dialogue lines and the save, sets the first
    /// level to home-bedroom with area tag AR1, and loads the intro cinematic instead of the
    /// loading screen.
    /// </summary>
    public void StartGame()
    {
        if (audioManager == null) {
            audioManager = FindObjectOfType<AudioManager>();
        }
        audioManager.PlayPitchedSFX("select");

        puzzleScript.InitiatePuzzle();
        dialogScript.RemoveHasSaidLines();

        saveScript.ResetSave();

        if (moveScript == null)
        {
            moveScript = FindObjectOfType<MoveScript>();
        }
        moveScript.nextLevel = "home-bedroom";

        // Set current location to the starting area
        travelMap.SetCurrentAreaName("AR1");

        SceneManager.LoadScene("intro-cinematic");
    }

    /// <summary>
    /// Maps a number to a scene: 1 home-bedroom, 2 home-kitchen, 3 home-livingroom, 4 home-garden,
    /// 5 business-street, 6 business-policestation. Any other number leaves nextLevel as it was and
    /// still loads. The entry point is set to 1, and the area tag is looked up the same way as in
    /// Continue.
    /// </summary>
    public void GoToLevel(int whichLevel)
    {
        if (whichLevel == 1)
        {
            moveScript.nextLevel = "home-bedroom";
        }
        else if (whichLevel == 2)
        {
            moveScript.nextLevel = "home-kitchen";
        }
        else if (whichLevel == 3)
        {
            moveScript.nextLevel = "home-livingroom";
        }
        else if (whichLevel == 4)
        {
            moveScript.nextLevel = "home-garden";
        }
        else if (whichLevel == 5)
        {
            moveScript.nextLevel = "business-street";
        }
        else if (whichLevel == 6)
        {
            moveScript.nextLevel = "business-policestation";
        }
        
        moveScript.moveToWhichNumber = 1;

        string currentTag = string.Empty;

        if (areaInventory == null) {
            FindScripts();
        }

        foreach (KeyValuePair<string, string> area in areaInventory.areaTagScene) {
            // The area tag is taken from the level that was just chosen.
            if (area.Value == moveScript.nextLevel) {
                currentTag = area.Key;
                break;
            }
        }

        travelMap.SetCurrentAreaName(currentTag);

        SceneManager.LoadScene("loading-screen");
    }

    // This is for the devteam to jump to any scene in the map
    // Use for art reference, level design, etc
    public void GoToThisLevel(string whichLevel)
    {
        // Choosing the scene already loaded only closes the panels. Otherwise the scene is loaded
        // through the loading screen without updating the travel map's area name.
        if (whichLevel == SceneManager.GetActiveScene().name)
        {
            CloseAll();
        }
        else
        {
            moveScript.nextLevel = whichLevel;
            moveScript.moveToWhichNumber = 1;
            SceneManager.LoadScene("loading-screen");
        }

    }

    /// <summary>
    /// Closes the inspect text only when it is open and no dialog is; otherwise does nothing.
    /// </summary>
    public void OpenCloseDialogWindow()
    {
        if (!dialogOpen && inspectOpen)
        {
            DialogInspectExit();
        }
    }


    public void Credits()
    {

        if (audioManager == null)
        {
            audioManager = FindObjectOfType<AudioManager>();
        }
        audioManager.PlayPitchedSFX("select");

        SceneManager.LoadScene("credits");
    }


    /// <summary>
    /// Opens a fixed web page in the system browser.
    /// </summary>
    public void Support()
    {
        Application.OpenURL("https://www.civilrightsdefenders.org/about-us/");
    }


    /// <summary>
    /// Only shows the save popup; this method does not save.
    /// </summary>
    public void SaveGameFromPauseMenu()
    {
        saveGamePopup.SetActive(true);
    }
    

    /// <summary>
    /// Hides the save popup and ends any running dialogue at once, then plays the select sound and
    /// loads the main menu scene.
    /// </summary>
    public void MainMenu()
    {
        if (saveGamePopup.activeSelf) {
            saveGamePopup.SetActive(false);
        }

        if (dialogScript.isInDialog) {
            dialogScript.ExitDialogueImmediately();
        }
        
        audioManager.PlayPitchedSFX("select");
        SceneManager.LoadScene("main-menu"); 

    }

    public void QuitGame()
    {
        Application.Quit();
    }
    

    /// <summary>
    /// While true, Update does not time out the inspect text.
    /// </summary>
    public void HoverBox(bool truefalse)
    {
        hoveringDialogBox = truefalse;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if(SceneManager.GetActiveScene().name == "main-menu" && settingsScript.isConsoleBuild)
        {
            startButton.Select();
        }
    }

    void AllInventoryOff()
    {

        backpackGUI.SetActive(false);

        walletGUI.SetActive(false);

        keychainGUI.SetActive(false);

        outfitGUI.SetActive(false);

        mapGUI.SetActive(false);
    }

    /// <summary>
    /// The animator is found through an InventoryButtonFinder object when not assigned; its
    /// hasBackpack parameter mirrors EssentialItems.hasBackpack.
    /// </summary>
    public void SetBackpackGUIButton()
    {

        if (inventoryButtonAnimator == null)
        {
            inventoryButtonAnimator = FindObjectOfType<InventoryButtonFinder>().gameObject.GetComponent<Animator>();
        }

        inventoryButtonAnimator.SetBool("hasBackpack", essentials.hasBackpack);

    }

    public void SetMapGUIButton()
    {
        mapButton.SetActive(essentials.hasMap);
    }

    public void SetTasklogGUIButton()
    {

        if (tasklogButtonAnimator == null)
        {
            tasklogButtonAnimator = FindObjectOfType<TasklogButtonFinder>().gameObject.GetComponent<Animator>();
        }

        // Without the journal the button plays task_button_firstwait; with it, logbuttonin.
        if (!essentials.hasJournal)
        {
            tasklogButtonAnimator.Play("task_button_firstwait");
        } else
        {
            tasklogButtonAnimator.Play("logbuttonin");
        }
    }


    /// <summary>
    /// Loads Art/whichArt as a sprite and fits it to the image's current height, keeping its aspect
    /// ratio. Example: height 600 and a sprite 4 units wide by 3 high give a width of 800. The
    /// panel takes the art's size, and with font size 20 the description strip is 20*4.5 = 90 high
    /// while its text is 20*4.1 = 82 high.
    /// </summary>
    public void ViewArt(string whichArt, string whichDesc)
    {
        CloseAll();


        artViewPanel.SetActive(true);

        Sprite sprite = (Sprite)Resources.Load("Art/" + whichArt, typeof(Sprite));
        artViewArt.rectTransform.sizeDelta = new Vector2(artViewArt.rectTransform.sizeDelta.y * (sprite.bounds.size.x / sprite.bounds.size.y), artViewArt.rectTransform.sizeDelta.y);
        artViewArt.sprite = sprite;

        artViewPanel.GetComponent<Image>().rectTransform.sizeDelta = artViewArt.rectTransform.sizeDelta;

        artViewDescImage.rectTransform.sizeDelta = new Vector2(artViewArt.rectTransform.sizeDelta.x, (settingsScript.fontSize * 4) + (settingsScript.fontSize * 0.5f));

        artViewDesc.text = whichDesc;
        artViewDesc.fontSize = settingsScript.fontSize;
        artViewDesc.rectTransform.sizeDelta = new Vector2(artViewDescImage.rectTransform.sizeDelta.x, (settingsScript.fontSize * 4) + (settingsScript.fontSize * 0.1f));

        closeUIBG.SetActive(true);
    }

    public void CloseArtViewer()
    {
        artViewPanel.SetActive(false);
        closeUIBG.SetActive(false);
    }

    /// <summary>
    /// Closes other panels, runs EssentialItems.TurnOnOff, then writes myString at the current font
    /// size into the mirror panel's first Text, found even while the panel is inactive, before
    /// showing the panel.
    /// </summary>
    public void ViewMirror(string myString)
    {
        CloseAll();

        essentials.TurnOnOff();

        mirrorViewPanel.GetComponentInChildren<Text>(true).text = myString;
        mirrorViewPanel.GetComponentInChildren<Text>(true).fontSize = settingsScript.fontSize;

        mirrorViewPanel.SetActive(true);

        closeUIBG.SetActive(true);
    }

    public void CloseMirror()
    {
        mirrorViewPanel.SetActive(false);
        closeUIBG.SetActive(false);
    }

    /// <summary>
    /// Shows two pages of text, with a null page shown as empty text, and hides both page images.
    /// It does not call CloseAll, so panels already open stay open. CloseAll closes the book with
    /// its close sound, and PauseMenu counts it as an open panel.
    /// </summary>
    public void OpenBook(string leftString, string rightString)
    {
        bookReadPanel.SetActive(true);

        audioManager.PlayPitchedSFX("bookopen");

        if (leftString != null)
        {
            leftBookText.text = leftString;
        } else
        {
            leftBookText.text = string.Empty;
        }

        if(rightString != null)
        {
            rightBookText.text = rightString;
        } else
        {
            rightBookText.text = string.Empty;
        }
        

        leftBookImage.gameObject.SetActive(false);
        rightBookImage.gameObject.SetActive(false);

        closeUIBG.SetActive(true);
        SetMenuOpen(true);

    }


    public void UIOn(bool truefalse)
    {
        
        allGUI.SetActive(truefalse);
        
    }

    /// <summary>
    /// Toggles an image between normal and 1.1 scale while keeping a negative x, which marks a
    /// mirrored image. Example: x = -1 becomes (-1.1, 1.1); any other negative x, such as -1.1,
    /// returns to (-1, 1). Positive values work the same with 1 and 1.1.
    /// </summary>
    public void HoverMe(Image me)
    {
        if (me.rectTransform.localScale.x < 0.0f)
        {
            
            if(me.rectTransform.localScale.x == -1f)
            {
                me.rectTransform.localScale = new Vector2(-1.1f, 1.1f);
            } else
            {
                me.rectTransform.localScale = new Vector2(-1f, 1f);
            }
        }
        else
        {
            if(me.rectTransform.localScale.x == 1f)
            {
                me.rectTransform.localScale = new Vector2(1.1f, 1.1f);
            } else
            {
                me.rectTransform.localScale = new Vector2(1f, 1f);
            }
        }
        
    }

    public void StopKeybindings(bool truefalse)
    {
        stopKeybindings = truefalse;
    }

    /// <summary>
    /// Shows or hides the popup and its backdrop, playing the paper sound either way. The scene
    /// check runs on both calls, so in those two scenes the achievement is requested on opening and
    /// again on closing.
    /// </summary>
    public void SetEndEpisodePopup(bool onOff)
    {
        closeUIBG.SetActive(onOff);
        endEpisodePopup.SetActive(onOff);
        audioManager.PlayPitchedSFX("paper");
        interactScript.SetHoverText(null);

        interactScript.SetCursor("standard");


        // Unlock achievements at certain points
        // Waited a little before, so early achievements need to go here

        if (SceneManager.GetActiveScene().name == "duberdon-guest-harbor")
        {
            achievementScript.UnlockThisAchievement("A05");
        }
        else if (SceneManager.GetActiveScene().name == "business-policestation")
        {
            achievementScript.UnlockThisAchievement("A06");
        }
    }

    /// <summary>
    /// Shows the popup with portraits loaded from Items/Companions/ plus each name plus _port. It
    /// sets menuOpen here directly, so MoveScript.menuOpen and the other SetMenuOpen steps are left
    /// as they were.
    /// </summary>
    public void CompanionSelectOpen(string oldCompanion, string newCompanion)
    {
        menuOpen = true;
        companionSelectPopup.SetActive(true);

        oldCompanionImage.sprite = (Sprite)Resources.Load("Items/Companions/" + oldCompanion + "_port", typeof(Sprite));
        newCompanionImage.sprite = (Sprite)Resources.Load("Items/Companions/" + newCompanion + "_port", typeof(Sprite));

        audioManager.PlayPitchedSFX("paper");
        closeUIBG.SetActive(true);
        interactScript.SetCursor("standard");

    }

    /// <summary>
    /// Sets the show flag on the Console component found in the scene.
    /// </summary>
    public void Console(bool trueFalse)
    {
        FindObjectOfType<Console>().show = trueFalse;
    }

}

/*
 * Routes the player's interactions and hover feedback by the tag of the GameObject it is given.
 * InteractWith hands NPCs, exits, containers and items to their own components. SetHoverText
 * builds the label in cursorHoverBox from lookup tables held by InventoryScript, DialogScript,
 * AreaInventory and GUIScript. References to other scene scripts are gathered by FindScripts in
 * Start, and gathered again lazily whenever one is still null, because callers may reach this
 * component before its Start has run. Update keeps the label near the pointer, or above
 * consoleButtonA on console builds, and SetCursor swaps the cursor texture by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractScript : MonoBehaviour {

    DialogScript dialogScript;
    SettingsScript settingsScript;
    KnownFacts knownFacts;
    JournalManager questLog;
    GUIScript guiScript;
    AreaInventory areaInventory;
    GameObject currentHighlight;
    AudioManager audioManager;
    Animator protAnimator;
    PuzzleScript puzzleScript;
    InventoryScript inventoryScript;
    HintSystem hintSystem;
    VendorScript vendorScript;
    TravelMapScript travelMap;
    EssentialItems essentials;
    CharacterCustomization charCustom;
    /// <summary>
    /// A zero hotspot puts the click point at the top-left corner of each cursor texture.
    /// </summary>
    Vector2 hotSpot = Vector2.zero;

    // The different cursors.
    public Texture2D standardCursor;
    public Texture2D talkCursor;
    public Texture2D exitCursor;
    public Texture2D walkCursor;
    public Texture2D interactCursor;
    public Texture2D viewCursor;
    public Texture2D investigateCursor;
    public Texture2D boxCursor;

    public Image cursorHoverBox;
    public Text cursorHoverText;
    private string cursorHover;
    /// <summary>
    /// Never assigned, so it keeps the enum default, CursorMode.Auto.
    /// </summary>
    private CursorMode cursorMode;
    public Color standardHoverColor;
    public GameObject itemDescription;
    public GameObject hoverTextBorder;
    public Image consoleButtonA;

    /// <summary>
    /// When true, Update never moves the label and every SetHoverText call only hides it.
    /// </summary>
    public bool isMobileBuild;

    void Start () {
        FindScripts();
        SetCursor("standard");
        SetHoverText(null);
    }

    // Initiates the scripts used in this script.
    void FindScripts()
    {
        dialogScript = FindObjectOfType<DialogScript>();
        settingsScript = FindObjectOfType<SettingsScript>();
        knownFacts = FindObjectOfType<KnownFacts>();
        questLog = FindObjectOfType<JournalManager>();
        guiScript = FindObjectOfType<GUIScript>();
        areaInventory = FindObjectOfType<AreaInventory>();
        audioManager = FindObjectOfType<AudioManager>();
        puzzleScript = FindObjectOfType<PuzzleScript>();
        inventoryScript = FindObjectOfType<InventoryScript>();
        hintSystem = FindObjectOfType<HintSystem>();
        vendorScript = FindObjectOfType<VendorScript>();
        // If no PlayerFinder is found this line throws, and travelMap, essentials and charCustom
        // below it stay unassigned. Keep this order in mind when adding lookups.
        protAnimator = FindObjectOfType<PlayerFinder>().gameObject.GetComponentInChildren<Animator>();
        travelMap = FindObjectOfType<TravelMapScript>();
        essentials = FindObjectOfType<EssentialItems>();
        charCustom = FindObjectOfType<CharacterCustomization>();
    }

    void Update () {
        // Cursor stays to the mouse pointer.
        if(!isMobileBuild)
        {
            // Runs every frame, so the label follows the mouse even while its text is empty.
            SetHoverTextPos();
        }
		
	}

    // Interacting with object.
    public void InteractWith(GameObject whichObject)
    {

        // Interact with NPCs.
        if (whichObject.tag == "NPC")
        {
            // Tags are compared exactly. An object whose tag matches none of the branches below is
            // ignored.
            dialogScript.EnterDialog(whichObject);
        }

        // Interact with exits. Ie. go to other area.
        else if (whichObject.tag == "exit")
        {
            whichObject.GetComponent<SwitchArea>().MoveToScene();
        }

        // Interact with containers. Opens the container.
        else if (whichObject.tag == "container")
        {
            whichObject.GetComponent<ContainerScript>().OpenMyContainer();

            // The first time this is accessed, the animator is not active on the object. This subscripts around it.
            if(protAnimator == null) { FindScripts(); }

            protAnimator.Play("tinkering");
        }

        // Interact with items.
        else if (whichObject.tag == "item")
        {
            // The first time this is accessed, the animator is not active on the object. This subscripts around it.
            if (protAnimator == null) { FindScripts(); }

            // Only the first true flag acts. An item that can be picked up is never consumed or
            // treated as a chest here.
            if (whichObject.GetComponent<ItemTracker>().canBePickedUp)
            {
                whichObject.GetComponent<ItemTracker>().PickUp();
            } else if (whichObject.GetComponent<ItemTracker>().canBeConsumed)
            {
                whichObject.GetComponent<ItemTracker>().Consume();
                protAnimator.Play("tinkering");
            } else if (whichObject.GetComponent<ItemTracker>().iAmAChest)
            {
                // The chest pays 400 only while the wallet is under 200. For example, 150 becomes
                // 550, while 200 or more gives nothing and plays no animation.
                if (inventoryScript.totalMoney < 200) {
                    inventoryScript.AddToWallet(400);
                    protAnimator.Play("picking");
                } 
            } 

            // If it is an item that sets new evidence, calls the correct context.
            if (whichObject.GetComponent<ItemTracker>().setsKnownFact == "TRA" && !knownFacts.knownFacts.Contains(whichObject.GetComponent<ItemTracker>().whatAmI))
            {
                questLog.Evidence();
                // Once the last piece of evidence is counted, the item is unhighlighted instead of
                // inspected, and its code is known so that it counts only once.
                if(questLog.noofevidence != questLog.totalevidence)
                {
                    whichObject.GetComponent<ItemTracker>().SetInspect();
                } else
                {
                    whichObject.GetComponent<ItemTracker>().HighlightOff();
                    knownFacts.setFact(whichObject.GetComponent<ItemTracker>().whatAmI, true);
                }

                // Random.Range with integers excludes the upper bound, so the clip is hm1, hm2 or
                // hm3.
                audioManager.PlayPitchedSFX("voice/Prot/hm" + Random.Range(1, 4));
            } else if (whichObject.GetComponent<ItemTracker>().setsKnownFact == "TID" && !knownFacts.knownFacts.Contains(whichObject.GetComponent<ItemTracker>().whatAmI))
            {
                // Rubbish counts only once PickUp has taken it (and hidden it), not when the backpack is full.
                if (!whichObject.activeSelf)
                {
                    questLog.TidyUp();
                    audioManager.PlayPitchedSFX("dish");
                }
            }
            else
            {
                // Else calls the default interact dialog.
                whichObject.GetComponent<ItemTracker>().SetInspect();
            }
        }

    }

    /// Sets the current context but doesn't call it. Used for multiple contexts on the same item.
    public void Inspecting(GameObject whichObject)
    {
        // Unlike InteractWith, this never picks up, consumes or counts the item.
        whichObject.GetComponent<ItemTracker>().SetInspect();
    }

    // Sets a hover text for when the mouse is over an item.
    public void SetHoverText(GameObject whichObject)
    {
        if(hoverTextBorder == null)
        {
            // The true argument also searches inactive children, which is needed because the
            // border object is switched off whenever the label is hidden.
            hoverTextBorder = gameObject.GetComponentInChildren<HoverTextBorder>(true).gameObject;
        }

        // In case the scripts are not initiated when it starts.
        if (knownFacts == null || puzzleScript == null || travelMap == null || dialogScript == null)
        {
            // FindScripts reassigns every reference, not only the ones that are missing.
            FindScripts();
        }

        // If this is not a mobile build, sets the hover text.
        if (!isMobileBuild)
        {
            // Does not set hover text during puzzles.
            if (whichObject != null && !puzzleScript.isInPuzzle && !travelMap.travelMap.activeSelf)
            {
                // Does not set hover text in dialog except for in the inventory.
                if (dialogScript.isInDialog == false || (dialogScript.isInDialog == true && whichObject.tag == "inventoryItem"))
                {
                    // For item tags.
                    if (whichObject.tag == "item" && whichObject.GetComponent<ItemTracker>() != null)
                    {
                        // Is part of the section for revealing the two letter tag.
                        if (whichObject.GetComponent<ItemTracker>().iAmPhonebooth && knownFacts.knownFacts.Contains("BOO"))
                        {
                            FindObjectOfType<InventoryScript>().itemTags.TryGetValue("TE1", out cursorHover);
                        }
                        else
                        {
                            FindObjectOfType<InventoryScript>().itemTags.TryGetValue(whichObject.GetComponent<ItemTracker>().whatAmI, out cursorHover);
                        }

                        // Sets the hover text.
                        cursorHoverText.text = cursorHover.Substring(0, cursorHover.Length - 1);

                        // Turns on the text box for the label.
                        cursorHoverBox.color = standardHoverColor;

                        // Enables the border.
                        hoverTextBorder.SetActive(true);
                    }

                    // For container tags.
                    else if (whichObject.tag == "container")
                    {
                        FindObjectOfType<InventoryScript>().itemTags.TryGetValue(whichObject.GetComponent<ContainerScript>().whatAmI, out cursorHover);
                        cursorHoverText.text = cursorHover.Substring(0, cursorHover.Length - 1);
                        cursorHoverBox.color = standardHoverColor;
                        hoverTextBorder.SetActive(true);
                    }

                    // For NPC tags.
                    else if (whichObject.tag == "NPC")
                    {
                        if (whichObject.GetComponent<NPCtracker>().nameKnown)
                        {
                            // A known name is shown as stored, with no character trimmed.
                            cursorHoverText.text = whichObject.GetComponent<NPCtracker>().NPCname;
                        }
                        else
                        {
                            string thisDesc = string.Empty;
                            if(dialogScript == null)
                            {
                                FindScripts();
                            }
                            // Unknown NPCs are looked up by their GameObject name. The trimmed
                            // text gets a trailing space added.
                            dialogScript.descriptionsForNPCs.TryGetValue(whichObject.GetComponent<NPCtracker>().gameObject.name, out thisDesc);
                            cursorHoverText.text = thisDesc.Substring(0, thisDesc.Length - 1) + " ";
                        }

                        cursorHoverBox.color = standardHoverColor;
                        hoverTextBorder.SetActive(true);
                    }

                    // For exit tags.
                    else if (whichObject.tag == "exit")
                    {
                        string thisArea;
                        // A level tag missing from areaTagName leaves thisArea null, which
                        // concatenates as empty text.
                        areaInventory.areaTagName.TryGetValue(whichObject.GetComponent<SwitchArea>().goToLevelTag, out thisArea);

                        string exitTextDisplayed;
                        if (whichObject.GetComponent<SwitchArea>().switchDistrict)
                        {
                            // A fixed string is used here instead of an entry from allGUITexts.
                            exitTextDisplayed = "Go to another area.";
                        }
                        else
                        {
                            // Index 6 of allGUITexts supplies the prefix, trimmed of its last
                            // character, before the area name.
                            exitTextDisplayed = guiScript.allGUITexts[6].Substring(0, guiScript.allGUITexts[6].Length - 1) + " " + thisArea;
                        }

                        // The built text is trimmed once more. With prefix "Go to" and area
                        // "Park\n", the result is "Go to Park". The fixed string above loses its
                        // final period.
                        cursorHoverText.text = exitTextDisplayed.Substring(0, exitTextDisplayed.Length - 1);

                        cursorHoverBox.color = standardHoverColor;
                        hoverTextBorder.SetActive(true);
                    }

                    // For inventory tags.
                    else if (whichObject.tag == "inventoryItem" || whichObject.tag == "convenItem" || whichObject.tag == "keyItem")
                    {
                        FindObjectOfType<InventoryScript>().itemTags.TryGetValue(whichObject.GetComponent<InventoryButton>().myKey, out cursorHover);
                        string thisDesc;
                        FindObjectOfType<InventoryScript>().itemDescriptions.TryGetValue(whichObject.GetComponent<InventoryButton>().myKey, out thisDesc);

                        // Stays 0 for key items and whenever no vendor is open, so no price is
                        // shown then.
                        int thisPrice = 0;
                        if (inventoryScript == null || vendorScript == null) { FindScripts(); }

                        if (whichObject.tag == "inventoryItem" && inventoryScript.vendorOpen) {
                            // Items the player carries show the vendor's sell price. For example,
                            // tag "Lamp\n", price 5 and description "Old.\n" give "- Lamp (5) -",
                            // a blank line, then "Old.".
                            vendorScript.sellPrices.TryGetValue(whichObject.GetComponent<InventoryButton>().myKey, out thisPrice);
                            // A sell price of 0 counts as missing; prices are loaded and read again.
                            if(thisPrice == 0) {
                                vendorScript.GetPrices();
                                vendorScript.sellPrices.TryGetValue(whichObject.GetComponent<InventoryButton>().myKey, out thisPrice);
                            }

                            cursorHoverText.text = "- " + cursorHover.Substring(0, cursorHover.Length - 1) + " (" + thisPrice + ") -" + "\n\n" + thisDesc.Substring(0, thisDesc.Length - 1);
                        }
                        else if (whichObject.tag == "convenItem" && inventoryScript.vendorOpen) {
                            // Vendor stock shows the buy price and retries after GetPrices in the
                            // same way.
                            vendorScript.buyPrices.TryGetValue(whichObject.GetComponent<InventoryButton>().myKey, out thisPrice);
                            if (thisPrice == 0) {
                                vendorScript.GetPrices();
                                vendorScript.buyPrices.TryGetValue(whichObject.GetComponent<InventoryButton>().myKey, out thisPrice);
                            }

                            cursorHoverText.text = "- " + cursorHover.Substring(0, cursorHover.Length - 1) + " (" + thisPrice + ") -" + "\n\n" + thisDesc.Substring(0, thisDesc.Length - 1);
                        }
                        else {
                            // Key items, and any item while no vendor is open, show only the name
                            // and the description.
                            cursorHoverText.text = "- " + cursorHover.Substring(0, cursorHover.Length - 1) + " -" + "\n\n" + thisDesc.Substring(0, thisDesc.Length - 1);
                        }

                        cursorHoverBox.color = standardHoverColor;
                        hoverTextBorder.SetActive(true);
                    }

                    // For outfit in inventory tags.
                    else if (whichObject.tag == "outfit")
                    {
                        // The label always describes the equipped outfit, whatever object carries
                        // the outfit tag.
                        FindObjectOfType<InventoryScript>().itemTags.TryGetValue(inventoryScript.equippedOutfit, out cursorHover);
                        string thisDesc;
                        FindObjectOfType<InventoryScript>().itemDescriptions.TryGetValue(inventoryScript.equippedOutfit, out thisDesc);

                        cursorHoverText.text = cursorHover.Substring(0, cursorHover.Length - 1) + "\n" + thisDesc.Substring(0, thisDesc.Length - 1);
                        cursorHoverBox.color = standardHoverColor;
                        hoverTextBorder.SetActive(true);
                    }

                    // For discard popup.
                    else if (whichObject.tag == "discardPopup")
                    {
                        // The discard popup describes the item in surplusItem.
                        FindObjectOfType<InventoryScript>().itemTags.TryGetValue(inventoryScript.surplusItem, out cursorHover);
                        string thisDesc;
                        FindObjectOfType<InventoryScript>().itemDescriptions.TryGetValue(inventoryScript.surplusItem, out thisDesc);

                        cursorHoverText.text = cursorHover.Substring(0, cursorHover.Length - 1) + "\n" + thisDesc.Substring(0, thisDesc.Length - 1);
                        cursorHoverBox.color = standardHoverColor;
                        hoverTextBorder.SetActive(true);
                    }

                    // For player image.
                    else if (whichObject.tag == "playerImage")
                    {
                        // Shows the name set in CharacterCustomization, untrimmed.
                        cursorHoverText.text = charCustom.characterName;
                        cursorHoverBox.color = standardHoverColor;
                        hoverTextBorder.SetActive(true);
                    }

                    // Removes the hover text if there isn't one for this item.
                    else
                    {
                        // Any other tag clears and hides the label.
                        cursorHoverText.text = string.Empty;
                        cursorHoverBox.color = new Color(1f, 1f, 1f, 0f);
                        hoverTextBorder.SetActive(false);
                    }

                    // Sets the label font size.
                    cursorHoverText.fontSize = settingsScript.fontSize;
                }
            }
            else
            {
                cursorHoverText.text = string.Empty;
                cursorHoverBox.color = new Color(1f, 1f, 1f, 0f);
                hoverTextBorder.SetActive(false);
            }
        } else
        {
            // Mobile builds never show a hover label.
            cursorHoverText.text = string.Empty;
            cursorHoverBox.color = new Color(1f, 1f, 1f, 0f);
            hoverTextBorder.SetActive(false);
        }

    }

    /// <summary>
    /// Shows a caller-supplied string as given. Unlike SetHoverText, it does not trim a trailing
    /// character or set the font size.
    /// </summary>
    public void SetHoverTextSpecific(string thisString)
    {
        // Sets the hover text to a specific thing.

        if (thisString == string.Empty)
        {
            cursorHoverText.text = string.Empty;
            cursorHoverBox.color = new Color(1f, 1f, 1f, 0f);
            hoverTextBorder.SetActive(false);
        }
        else
        {
            cursorHoverText.text = thisString;
            cursorHoverBox.color = standardHoverColor;
            hoverTextBorder.SetActive(true);
        }
    }

    // Sets the position of the hover text. In console builds, this needs to be different.
    void SetHoverTextPos()
    {
        if(settingsScript == null)
        {
            FindScripts();
        }

        if (settingsScript.isConsoleBuild)
        {
            // On console builds the label sits 40 units above the A-button image, independent of
            // the mouse.
            cursorHoverBox.rectTransform.position = new Vector2(consoleButtonA.rectTransform.position.x, consoleButtonA.rectTransform.position.y + 40);
        } else
        {
            // Uses screen coordinates with the origin at the bottom left. With a 32x32 cursor, the
            // mouse at (500, 300) and a box 40 high, the box is placed at (516, 209.6), to the
            // right of and below the pointer.
            cursorHoverBox.rectTransform.position = new Vector2(Input.mousePosition.x + standardCursor.width * 0.5f, Input.mousePosition.y - standardCursor.height * 2.2f - cursorHoverBox.rectTransform.sizeDelta.y / 2f);
        }

    }

    // Sets the cursor according to wich object it is hovering over.
    public void SetCursor(string whichone)
    {
        // Names are case-sensitive. "open" selects boxCursor, and any unknown name leaves the
        // current cursor unchanged.
        if (whichone == "standard" )
        {
            Cursor.SetCursor(standardCursor, hotSpot, cursorMode);
        }
        else if (whichone == "talk" )
        {
            Cursor.SetCursor(talkCursor, hotSpot, cursorMode);
        }
        else if (whichone == "exit" )
        {
            Cursor.SetCursor(exitCursor, hotSpot, cursorMode);
        }
        else if (whichone == "walk" )
        {
            Cursor.SetCursor(walkCursor, hotSpot, cursorMode);
        }
        else if (whichone == "interact" )
        {
            Cursor.SetCursor(interactCursor, hotSpot, cursorMode);
        }
        else if(whichone == "view")
        {
            Cursor.SetCursor(viewCursor, hotSpot, cursorMode);
        }
        else if(whichone == "investigate")
        {
            Cursor.SetCursor(investigateCursor, hotSpot, cursorMode);
        }
        else if (whichone == "open")
        {
            Cursor.SetCursor(boxCursor, hotSpot, cursorMode);
        }
    }



}

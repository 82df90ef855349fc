/*
 * Handles a world item's interactions: inspecting it, picking it up, consuming it and sounding
 * when it hits something. InitializeScript collects scene-wide references that the other methods
 * rely on. SetInspect picks the description text into inspectString, either by cycling
 * alternativeDescription keys or through SimpleDescriptions, then sends it to the view chosen by
 * the item's flags, plays a sound and, for essential items, takes the item at once. PickUp and
 * Consume hide the object, save it as inactive, may advance quests through SetTask, and then
 * rescan interactables. PickUp and Consume use the references without null checks, so
 * InitializeScript has to have run before them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemTracker : MonoBehaviour
{
    public GameObject textObject;
    /// <summary>
    /// Hidden by HighlightOff, with its inactive state saved under its own name.
    /// </summary>
    public GameObject highlightObject;
    /// <summary>
    /// Key used for description lookup, known facts, quest ids and the inventory item added on
    /// pickup.
    /// </summary>
    public string whatAmI;
    /// <summary>
    /// Description keys shown one per inspect in array order; when null or empty, whatAmI's
    /// description is used instead.
    /// </summary>
    public string[] alternativeDescription;
    /// <summary>
    /// Latest looked-up description, written by SetInspect or SimpleDescriptions and read by the
    /// display branches.
    /// </summary>
    string inspectString;
    Text inspectText; 
    /// <summary>
    /// The flags steer SetInspect; its branches are tested in a fixed order and the first match
    /// wins.
    /// </summary>
    public bool hasBeenInspected, isAClue, canBeConsumed, canBePickedUp, startTaskOnInspect, endTaskOnInspect,
        startTaskOnPickup, endTaskOnPickup, walkOverToMe, iAmMoney, iAmViewableArt, iAmPhonebooth, iAmRadio, iAmReadableBook, 
        iAmAChest, iAmMirror;
    /// <summary>
    /// A money item counts as coins only while this is non-zero; with zero it goes through PickUp
    /// as an ordinary item.
    /// </summary>
    public int numberOfCoinsInStack;
    /// <summary>
    /// Fact or quest key applied by SetTask.
    /// </summary>
    public string setsKnownFact;
    public string[] soundEffects;
    /// <summary>
    /// Per-axis speed threshold for collision sounds.
    /// </summary>
    public float minVelocity;
    public EventScript anNPCShouldReact;
    /// <summary>
    /// NPCHasReacted limits the NPC reaction to one; hasStoppedFirstSound silences the first
    /// qualifying collision.
    /// </summary>
    bool NPCHasReacted, hasStoppedFirstSound;

    /***************** Private ****************/

    private int altDescNumber;
    //Set components//
    Animator protAnimator;
    AudioManager audioManager;
    GUIScript guiScript;
    DialogScript dialogScript;
    InventoryScript inventoryScript;
    EssentialItems essentials;
    /// <summary>
    /// Non-null marks an essential item, which skips the backpack and slot checks; InitializeScript
    /// reassigns it from this object.
    /// </summary>
    public EssentialObject essentialObject;
    Animator inventoryButtonAnim;
    public Animator thisAnimationWhenInteraction;
    JournalManager questLog;
    SaveScript saveScript;
    MoveScript moveScript;
    KnownFacts knownFacts;
    PlayerFinder playerFinder;
    AchievementScript achievementScript;
    SettingsScript settingsScript;


    /***************** Methods ****************/


    public void InitializeScript()
    {
        audioManager = Object.FindObjectOfType<AudioManager>();
        guiScript = Object.FindObjectOfType<GUIScript>();
        dialogScript = Object.FindObjectOfType<DialogScript>();
        inventoryScript = Object.FindObjectOfType<InventoryScript>();
        essentials = Object.FindObjectOfType<EssentialItems>();
        essentialObject = this.gameObject.GetComponent<EssentialObject>();
        // Read from inventoryScript, so it only works after inventoryScript has been found on the
        // line above.
        inventoryButtonAnim = inventoryScript.inventoryButtonAnim;
        questLog = Object.FindObjectOfType<JournalManager>();
        moveScript = Object.FindObjectOfType<MoveScript>();
        saveScript = Object.FindObjectOfType<SaveScript>();
        knownFacts = Object.FindObjectOfType<KnownFacts>();
        playerFinder = Object.FindObjectOfType<PlayerFinder>();
        // Looks up PlayerFinder again and takes the first Animator among its children, which
        // drives the "picking" animation.
        protAnimator = Object.FindObjectOfType<PlayerFinder>().GetComponentInChildren<Animator>();
        achievementScript = Object.FindObjectOfType<AchievementScript>();
        settingsScript = Object.FindObjectOfType<SettingsScript>();
    }


    /// <summary>
    /// Starts the item's "react" animation if one is set, fills inspectString, shows it in the view
    /// matching the flags, plays a sound, and for essential items takes the item.
    /// </summary>
    public void SetInspect()
    {
        //Set Animation//
        if (thisAnimationWhenInteraction != null)
        {
            thisAnimationWhenInteraction.Play("react");
        }

        //Set inspect string//
        if (alternativeDescription == null)
        {
            SimpleDescriptions();
        }
        else if (alternativeDescription.Length == 0)
        {
            SimpleDescriptions();
        }
        else
        {
            // Example with three keys: successive calls read index 0, 1, 2, then 0 again. This
            // path skips SimpleDescriptions, so the inspected flag, fact, special exceptions,
            // inspect tasks and highlight removal happen only for items without alternatives.
            inventoryScript.itemDescriptions.TryGetValue(alternativeDescription[altDescNumber], out inspectString);
            if (altDescNumber < alternativeDescription.Length-1)
            {
                altDescNumber = altDescNumber + 1;
            }
            else
            {
                altDescNumber = 0;
            }
        }

        // Any pickup, consume, clue or task flag routes the text to the generic view anchored on
        // the player, and the later flags are not tested.
        if (canBeConsumed || canBePickedUp || isAClue || endTaskOnPickup || endTaskOnInspect || startTaskOnPickup || startTaskOnInspect)
        {
            // Money without a wallet, a pickable non-essential without a backpack, or one left
            // lying for a full backpack, shows nothing here; PickUp gives the refusal message instead.
            if (iAmMoney && numberOfCoinsInStack != 0 && essentials.hasWallet == false || (canBePickedUp && !iAmMoney
                && essentials.hasBackpack == false && essentialObject == null)
                || (canBePickedUp && essentialObject == null && inventoryScript.freeInventorySlots <= 0 && this.gameObject.activeSelf))
            {

            }
            else
            {
                guiScript.InspectSomething(inspectString, playerFinder.gameObject);
            }
        }
        else if (iAmPhonebooth && knownFacts.knownFacts.Contains("BOO"))
        {
            dialogScript.EnterDialog(this.gameObject);
            audioManager.PlayPitchedSFX("telephone");
        }
        else if (iAmMirror)
        {
            if (guiScript == null)
            {
                InitializeScript();
            }
            //On mobile we are using the regular inspect view for the mirror as we can't see the UI at the same time//
            if (settingsScript.isMobileBuild)
            {
                // Substring drops the final character of the description before showing and
                // logging, so inspectString must hold at least one character here.
                guiScript.InspectSomething(inspectString.Substring(0, inspectString.Length - 1), playerFinder.gameObject);
            }
            else
            {
                guiScript.ViewMirror(inspectString.Substring(0, inspectString.Length - 1));
            }
            questLog.AddToLog(inspectString.Substring(0, inspectString.Length - 1));
            audioManager.PlayPitchedSFX("paper");
        }
        else if (iAmViewableArt)
        {
            if (guiScript == null)
            {
                InitializeScript();
            }
            // Art passes whatAmI alongside the trimmed text.
            guiScript.ViewArt(whatAmI, inspectString.Substring(0, inspectString.Length - 1));
            questLog.AddToLog(inspectString.Substring(0, inspectString.Length - 1));
            audioManager.PlayPitchedSFX("paper");
        }
        else if (iAmRadio)
        {
            // The radio shows no text; the RadioScript on this object toggles the music.
            this.gameObject.GetComponent<RadioScript>().TurnMusicOnOff();
        }
        else if (iAmReadableBook)
        {
            if (guiScript == null || knownFacts == null)
            {
                InitializeScript();
            }
            // Without a BookTracker on this object, a readable book does nothing.
            BookTracker thisBook = this.gameObject.GetComponent<BookTracker>();
            if (thisBook != null)
            {
                guiScript.OpenBook(thisBook.leftSideText, thisBook.rightSideText);
                // Both page tags become known facts on every reading.
                knownFacts.knownFacts.Add(thisBook.leftSideTextTag);
                knownFacts.knownFacts.Add(thisBook.rightSideTextTag);
            }
        }
        else
        {
            // The generic view shows the untrimmed text anchored on the item itself, while the log
            // gets the trimmed text.
            guiScript.InspectSomething(inspectString, this.gameObject);
            questLog.AddToLog(inspectString.Substring(0, inspectString.Length - 1));
        }

        if (soundEffects.Length > 0)
        {
            // As in the check above, an essential item is taken, and heard, without a backpack.
            if (iAmMoney && numberOfCoinsInStack != 0 && essentials.hasWallet == false || (canBePickedUp && !iAmMoney && essentials.hasBackpack == false && essentialObject == null))
            {
                //We don't play any sound if we have no place to take it in//
            }
            else
            {
                // Random.Range with ints excludes the upper bound, so any index from 0 to Length -
                // 1 can be chosen.
                audioManager.PlayPitchedSFX(soundEffects[Random.Range(0, soundEffects.Length)]);
            }
        }

        // Essentials are taken on inspect: they are registered under their enum name, hidden,
        // saved as inactive, and the interactables are rescanned.
        if (essentialObject != null)
        {
            essentials.SetEssentialItem(this.gameObject.GetComponent<EssentialObject>().whatAmI.ToString(), true);
            if (inventoryButtonAnim == null)
            {
                InitializeScript();
            }

            // A backpack turns on the inventory button's backpack state; an outfit passes whatAmI
            // to SetNewClothes.
            if (this.gameObject.GetComponent<EssentialObject>().whatAmI.ToString() == "Backpack")
            {
                inventoryButtonAnim.SetBool("hasBackpack", true);
            }
            else if (this.gameObject.GetComponent<EssentialObject>().whatAmI.ToString() == "Outfit")
            {
                inventoryScript.SetNewClothes(whatAmI);
            }
            this.gameObject.SetActive(false);
            saveScript.SaveObjectState(this.gameObject.name, false);
            moveScript.FindInteractables();
        }
        
    }

    /// <summary>
    /// Reads the base description, marks the item inspected, records whatAmI as a known fact,
    /// handles the item-specific gifts, runs inspect tasks and removes the highlight.
    /// </summary>
    void SimpleDescriptions()
    {
        if (inventoryScript == null)
        {
            InitializeScript();
        }
        inventoryScript.itemDescriptions.TryGetValue(whatAmI, out inspectString);
        hasBeenInspected = true;

        // The fact is set only when it is still false.
        if (knownFacts.getFact(whatAmI) == false)
        {
            knownFacts.setFact(whatAmI, true);
        }

        //Special exceptions//
        if (whatAmI == "POS" && inventoryScript.DoIHaveIt("LET"))
        {
            knownFacts.setFact("LE1", true);
            inventoryScript.GiftItem("LET");
        }
        else if (whatAmI == "GOO" && inventoryScript.DoIHaveIt("FEE"))
        {
            inventoryScript.GiftItem("FEE");
        }

        // Inspect tasks run only on this path, not when alternative descriptions are used.
        if (startTaskOnInspect || endTaskOnInspect)
        {
            SetTask();
        }
        HighlightOff();
    }

    public void HighlightOff()
    {
        if (highlightObject != null)
        {
            saveScript.SaveObjectState(highlightObject.name, false);
            highlightObject.SetActive(false);
        }
    }




    /// <summary>
    /// Checks run in order: the wallet for coin stacks, the backpack for ordinary items, keys, then
    /// free slots. Example: a 5-coin stack with a wallet still needs a free slot, then adds 5 to
    /// the wallet. An essential other than keys matches no action here, because SetInspect takes
    /// it.
    /// </summary>
    public void PickUp()
    {
        if (iAmMoney && numberOfCoinsInStack != 0 && essentials.hasWallet == false)
        {
            guiScript.InspectSomething("I have nothing to put it in. I need my pouch.", playerFinder.gameObject);
        }
        else if (!iAmMoney && essentials.hasBackpack == false && essentialObject == null)
        {
            guiScript.InspectSomething("I have nothing to put it in. I need my backpack.", playerFinder.gameObject);
        }
        else if (essentialObject != null && this.gameObject.GetComponent<EssentialObject>().whatAmI == EssentialObject.TypeEnum.Keys)
        {
            // Keys go in by whatAmI; this branch neither hides the object nor saves its state.
            inventoryScript.AddKey(whatAmI);
            protAnimator.Play("picking");
        }
        else
        {
            if (essentialObject == null)
            {
                if (inventoryScript.freeInventorySlots <= 0)
                {
                    guiScript.InspectSomething("I have no space in my backpack.", playerFinder.gameObject);
                }
                else
                {
                    if (iAmMoney && numberOfCoinsInStack != 0)
                    {
                        inventoryScript.AddToWallet(numberOfCoinsInStack);
                    }
                    else
                    {
                        inventoryScript.AddItem(whatAmI, 1);
                    }
                    // State is saved as inactive before the object is hidden.
                    saveScript.SaveObjectState(this.gameObject.name, false);
                    this.gameObject.SetActive(false);
                    if (startTaskOnPickup || endTaskOnPickup)
                    {
                        SetTask();
                    }
                    if (soundEffects.Length > 0)
                    {
                        audioManager.PlayPitchedSFX(soundEffects[Random.Range(0, soundEffects.Length)]);
                    }
                    protAnimator.Play("picking");
                    // Rescans after hiding, once the item is off the scene.
                    moveScript.FindInteractables();
                }                
            }
        }
    }

    
    /// <summary>
    /// Consuming skips the wallet, backpack and slot checks, and uses the pickup task flags.
    /// </summary>
    public void Consume()
    {
        saveScript.SaveObjectState(this.gameObject.name, false);
        this.gameObject.SetActive(false);
        if (soundEffects.Length > 0)
        {
            audioManager.PlayPitchedSFX(soundEffects[Random.Range(0, soundEffects.Length)]);
        }
        if (startTaskOnPickup || endTaskOnPickup)
        {
            SetTask();
        }
        moveScript.FindInteractables();
    }


    /// <summary>
    /// A start flag opens the quest whatAmI if it isn't current; otherwise an end flag closes it if
    /// it is, so start takes precedence when both are set. Then setsKnownFact either becomes a
    /// fact, or, if it names a current quest, closes that quest and becomes a fact as well.
    /// </summary>
    void SetTask()
    {
        if ((startTaskOnInspect && questLog.currentQuests.Contains(whatAmI) == false)
            || (startTaskOnPickup && questLog.currentQuests.Contains(whatAmI) == false))
        {
            questLog.SetNewQuest(whatAmI, false);
        }
        else if ((endTaskOnInspect && questLog.currentQuests.Contains(whatAmI) == true)
            || (endTaskOnPickup && questLog.currentQuests.Contains(whatAmI) == true))
        {
            questLog.SetNewQuest(whatAmI, true);
        }

        if (setsKnownFact != string.Empty && !questLog.currentQuests.Contains(setsKnownFact))
        {
            // For pickable items this waits until the backpack is held.
            if (!canBePickedUp || (canBePickedUp && essentials.hasBackpack))
            {
                knownFacts.setFact(setsKnownFact, true);
                // Setting this particular fact also unlocks an achievement.
                if (setsKnownFact == "STE")
                {
                    achievementScript.UnlockThisAchievement("A14");
                }
            }
        }
        else if (setsKnownFact != string.Empty && questLog.currentQuests.Contains(setsKnownFact))
        {
            if (!canBePickedUp || (canBePickedUp && essentials.hasBackpack))
            {
                questLog.SetNewQuest(setsKnownFact, true);
                knownFacts.setFact(setsKnownFact, true);
            }
        }
    }


    private void OnCollisionEnter(Collision other)
    {
        if (soundEffects.Length > 0 && this.gameObject.GetComponent<Rigidbody>() != null)
        {
            // The speed along each axis, either way, is compared with minVelocity. The first
            // qualifying contact only arms the flag, which keeps the spawn landing silent.
            if (hasStoppedFirstSound && (Mathf.Abs(this.gameObject.GetComponent<Rigidbody>().velocity.x) > minVelocity
                || Mathf.Abs(this.gameObject.GetComponent<Rigidbody>().velocity.y) > minVelocity
                || Mathf.Abs(this.gameObject.GetComponent<Rigidbody>().velocity.z) > minVelocity))
            {
                // A collision can arrive before InitializeScript has run, so the references are
                // fetched here when missing.
                if (audioManager == null)
                {
                    InitializeScript();
                }
                audioManager.PlayPitchedSFX(soundEffects[Random.Range(0, soundEffects.Length)]);
                if (anNPCShouldReact != null && NPCHasReacted == false)
                {
                    // The flag is set before the event fires, so the reaction happens once per
                    // item.
                    NPCHasReacted = true;
                    anNPCShouldReact.EventDefault();
                    // Shouts are taken from the first NPC actor's NPCtracker, so NPCActors needs
                    // at least one entry.
                    anNPCShouldReact.GetShouts(anNPCShouldReact.NPCActors[0].GetComponent<NPCtracker>());
                }
            }
            else
            {
                hasStoppedFirstSound = true;
            }
        }
    }
}

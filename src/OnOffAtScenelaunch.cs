/*
 * Decides whether its GameObject should be active from up to two rules, checked against quest,
 * fact and inventory state, plus a hint-level threshold. Update keeps calling SetMeOnOff until one
 * rule pass completes. It then stops until SaveScript reports saving, which clears hasDoneIt so
 * the next frame evaluates again. While JournalManager or KnownFacts is missing, SetMeOnOff only
 * looks the managers up and runs the hint check. Unity does not call Update on an inactive
 * GameObject, so once switched off this object is re-evaluated only when SetMeOnOff is called from
 * elsewhere.
 */
using UnityEngine;

public class OnOffAtScenelaunch : MonoBehaviour
{
    /// <summary>
    /// Primary rule; "none" skips every rule and leaves the active state to the hint check alone.
    /// </summary>
    public TypeOfOnOff setStateDependingOn;
    /// <summary>
    /// Each on* mode switches the object on when its condition holds and off when it fails, and
    /// each off* mode does the reverse. Tasks are looked up in the JournalManager current or done
    /// lists, facts in KnownFacts, and items through InventoryScript.DoIHaveIt.
    /// </summary>
    public enum TypeOfOnOff
    {
        none,
        onWhenThisTaskActive,
        offWhenThisTaskActive,
        onWhenThisTaskDone,
        offWhenThisTaskDone,
        onWhenKnownFact,
        offWhenKnownFact,
        onWhenHasItem,
        offWhenHasItem,
        onWhenDoesntHaveItem,
        offWhenDoesntHaveItem
    }
    /// <summary>
    /// Quest, fact or item key that the primary rule looks up.
    /// </summary>
    public string primaryTag;

    /// <summary>
    /// A secondary rule can turn off an object that the primary rule turned on, or turn on one that
    /// an off-mode primary turned off. It is ignored when a failing on-mode primary has switched
    /// the object off.
    /// </summary>
    public TypeOfOnOff secondarySetStateDependingOn;
    public string secondaryTag;
    /// <summary>
    /// 0 disables the hint check; any other value keeps the object on only while
    /// SettingsScript.hintLevel clears this threshold.
    /// </summary>
    public int clueLevelThatSetsMeOff;
    private JournalManager questLog;
    private KnownFacts knownFacts;
    private SaveScript saveScript;
    private InventoryScript inventoryScript;
    private MoveScript moveScript;
    private SettingsScript settingsScript;
    /// <summary>
    /// Set after a full rule pass so Update stops re-evaluating every frame; cleared whenever
    /// SaveScript.isSaving is seen.
    /// </summary>
    private bool hasDoneIt;


    void Update()
    {
        if (!hasDoneIt)
        {

            // Runs before the isSaving check so that on the first frame FindScripts has filled
            // saveScript before it is read.
            SetMeOnOff();
        }
        if (saveScript.isSaving)
        {
            hasDoneIt = false;
        }
    }
    private void FindScripts()
    {
        questLog = FindObjectOfType<JournalManager>();
        knownFacts = FindObjectOfType<KnownFacts>();
        saveScript = FindObjectOfType<SaveScript>();
        inventoryScript = FindObjectOfType<InventoryScript>();
        moveScript = FindObjectOfType<MoveScript>();
        settingsScript = FindObjectOfType<SettingsScript>();
    }
    public void SetMeOnOff()
    {

        // Until both lookups succeed, the rule pass is skipped and hasDoneIt stays false, so
        // Update tries again next frame.
        if (questLog == null || knownFacts == null)
        {
            FindScripts();
        }
        else
        {
            // Modes are matched by their enum names as strings, so renaming an enum member without
            // changing these literals makes that mode match nothing.
            if (setStateDependingOn.ToString() != "none")
            {
                // Primary on-mode whose condition holds. && binds tighter than ||, so each mode
                // name pairs only with its own check. Short-circuiting means InventoryScript is
                // queried only for the item modes.
                if (setStateDependingOn.ToString() == "onWhenThisTaskActive" && (questLog.currentQuests.Contains(primaryTag))
                    || (setStateDependingOn.ToString() == "onWhenThisTaskDone" && (questLog.doneQuests.Contains(primaryTag)))
                    || (setStateDependingOn.ToString() == "onWhenKnownFact" && (knownFacts.knownFacts.Contains(primaryTag)))
                    || (setStateDependingOn.ToString() == "onWhenHasItem" && (inventoryScript.DoIHaveIt(primaryTag))) || (setStateDependingOn.ToString() == "onWhenDoesntHaveItem" && (!inventoryScript.DoIHaveIt(primaryTag))))
                {
                    // Only off* secondary modes are tested here; an on* secondary matches nothing
                    // and leaves the object on. Example: primary onWhenThisTaskActive with the
                    // task active, and secondary offWhenKnownFact with the fact known, gives off.
                    if (secondarySetStateDependingOn.ToString() != "none")
                    {

                        if (secondarySetStateDependingOn.ToString() == "offWhenThisTaskActive" && (questLog.currentQuests.Contains(secondaryTag))
                        || (secondarySetStateDependingOn.ToString() == "offWhenThisTaskDone" && (questLog.doneQuests.Contains(secondaryTag)))
                         || (secondarySetStateDependingOn.ToString() == "offWhenKnownFact" && (knownFacts.knownFacts.Contains(secondaryTag)))
                         || (secondarySetStateDependingOn.ToString() == "offWhenHasItem" && (inventoryScript.DoIHaveIt(secondaryTag))) || (secondarySetStateDependingOn.ToString() == "offWhenDoesntHaveItem" && (!inventoryScript.DoIHaveIt(secondaryTag))))
                        {
                            gameObject.SetActive(false);
                        }
                        else
                        {
                            gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        gameObject.SetActive(true);
                    }
                }
                else if (setStateDependingOn.ToString() == "onWhenThisTaskActive" && (!(questLog.currentQuests.Contains(primaryTag)))
                    || (setStateDependingOn.ToString() == "onWhenThisTaskDone" && (!(questLog.doneQuests.Contains(primaryTag))))
                    || (setStateDependingOn.ToString() == "onWhenKnownFact" && (!(knownFacts.knownFacts.Contains(primaryTag))))
                    || (setStateDependingOn.ToString() == "onWhenHasItem" && (!(inventoryScript.DoIHaveIt(primaryTag)))) || (setStateDependingOn.ToString() == "onWhenDoesntHaveItem" && ((inventoryScript.DoIHaveIt(primaryTag)))))
                {
                    // Primary on-mode whose condition fails: the object goes off and the secondary
                    // rule is not consulted.
                    gameObject.SetActive(false);
                }
                else if (setStateDependingOn.ToString() == "offWhenThisTaskActive" && (questLog.currentQuests.Contains(primaryTag))
                    || (setStateDependingOn.ToString() == "offWhenThisTaskDone" && (questLog.doneQuests.Contains(primaryTag)))
                    || (setStateDependingOn.ToString() == "offWhenKnownFact" && (knownFacts.knownFacts.Contains(primaryTag)))
                    || (setStateDependingOn.ToString() == "offWhenHasItem" && (inventoryScript.DoIHaveIt(primaryTag))) || (setStateDependingOn.ToString() == "offWhenDoesntHaveItem" && (!(inventoryScript.DoIHaveIt(primaryTag)))))
                {
                    // Primary off-mode whose condition holds. Only an on* secondary whose
                    // condition holds can switch the object back on; anything else leaves it off.
                    if (secondarySetStateDependingOn.ToString() != "none")
                    {

                        if (secondarySetStateDependingOn.ToString() == "onWhenThisTaskActive" && (questLog.currentQuests.Contains(secondaryTag))
                        || (secondarySetStateDependingOn.ToString() == "onWhenThisTaskDone" && (questLog.doneQuests.Contains(secondaryTag)))
                         || (secondarySetStateDependingOn.ToString() == "onWhenKnownFact" && (knownFacts.knownFacts.Contains(secondaryTag)))
                         || (secondarySetStateDependingOn.ToString() == "onWhenHasItem" && (inventoryScript.DoIHaveIt(secondaryTag))) || (secondarySetStateDependingOn.ToString() == "onWhenDoesntHaveItem" && (!inventoryScript.DoIHaveIt(secondaryTag))))
                        {
                            gameObject.SetActive(true);
                        }
                        else
                        {
                            gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                }
                else if (setStateDependingOn.ToString() == "offWhenThisTaskActive" && (!(questLog.currentQuests.Contains(primaryTag)))
                    || (setStateDependingOn.ToString() == "offWhenThisTaskDone" && (!(questLog.doneQuests.Contains(primaryTag))))
                    || (setStateDependingOn.ToString() == "offWhenKnownFact" && (!(knownFacts.knownFacts.Contains(primaryTag))))
                    || (setStateDependingOn.ToString() == "offWhenHasItem" && (!(inventoryScript.DoIHaveIt(primaryTag)))) || (setStateDependingOn.ToString() == "offWhenDoesntHaveItem" && ((inventoryScript.DoIHaveIt(primaryTag)))))
                {

                    // Primary off-mode whose condition fails, so the object defaults to on. An
                    // off* secondary whose condition holds still switches it off.
                    if (secondarySetStateDependingOn.ToString() != "none")
                    {

                        if (secondarySetStateDependingOn.ToString() == "offWhenThisTaskActive" && (questLog.currentQuests.Contains(secondaryTag))
                        || (secondarySetStateDependingOn.ToString() == "offWhenThisTaskDone" && (questLog.doneQuests.Contains(secondaryTag)))
                         || (secondarySetStateDependingOn.ToString() == "offWhenKnownFact" && (knownFacts.knownFacts.Contains(secondaryTag)))
                         || (secondarySetStateDependingOn.ToString() == "offWhenHasItem" && (inventoryScript.DoIHaveIt(secondaryTag))) || (secondarySetStateDependingOn.ToString() == "offWhenDoesntHaveItem" && (!inventoryScript.DoIHaveIt(secondaryTag))))
                        {
                            gameObject.SetActive(false);
                        }
                        else
                        {
                            gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        gameObject.SetActive(true);
                    }
                }
                else
                {
                    // Reached only if none of the four branches above matched. The object is
                    // switched on; then a holding on* secondary keeps it on, a holding off*
                    // secondary turns it off, and otherwise it stays on.
                    gameObject.SetActive(true);
                    if (secondarySetStateDependingOn.ToString() != "none")
                    {

                        if (secondarySetStateDependingOn.ToString() == "onWhenThisTaskActive" && (questLog.currentQuests.Contains(secondaryTag))
                        || (secondarySetStateDependingOn.ToString() == "onWhenThisTaskDone" && (questLog.doneQuests.Contains(secondaryTag)))
                         || (secondarySetStateDependingOn.ToString() == "onWhenKnownFact" && (knownFacts.knownFacts.Contains(secondaryTag)))
                         || (secondarySetStateDependingOn.ToString() == "onWhenHasItem" && (inventoryScript.DoIHaveIt(secondaryTag))) || (secondarySetStateDependingOn.ToString() == "onWhenDoesntHaveItem" && ((!inventoryScript.DoIHaveIt(secondaryTag)))))
                        {
                            gameObject.SetActive(true);
                        }
                        else if (secondarySetStateDependingOn.ToString() == "offWhenThisTaskActive" && (questLog.currentQuests.Contains(secondaryTag))
                        || (secondarySetStateDependingOn.ToString() == "offWhenThisTaskDone" && (questLog.doneQuests.Contains(secondaryTag)))
                         || (secondarySetStateDependingOn.ToString() == "offWhenKnownFact" && (knownFacts.knownFacts.Contains(secondaryTag)))
                         || (secondarySetStateDependingOn.ToString() == "offWhenHasItem" && (inventoryScript.DoIHaveIt(secondaryTag))) || (secondarySetStateDependingOn.ToString() == "offWhenDoesntHaveItem" && ((!inventoryScript.DoIHaveIt(secondaryTag)))))
                        {
                            gameObject.SetActive(false);
                        }

                    }
                }
            }
            // Marks the pass done even when the primary mode is none, then calls
            // MoveScript.FindInteractables once the active state has been settled.
            hasDoneIt = true;
            moveScript.FindInteractables();
        }

        // The hint level only turns off an object that the rules above left on.
        if (clueLevelThatSetsMeOff != 0 && gameObject.activeSelf)
        {
            // With clueLevelThatSetsMeOff 3, a hintLevel of 3 keeps the object on and 2 turns it
            // off. This block also runs on a lookup-only call, using the settingsScript that
            // FindScripts has just assigned.
            if (settingsScript.hintLevel > clueLevelThatSetsMeOff - 1)
            {

                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}

/*
 * Holds the facts the player has learned and reacts when one is set: a fact can start or finish a
 * journal task, flash a dialogue-topic alert, and trigger each StateChanger keyed to the fact's
 * three-letter code. Most facts are stored as that code, but those beginning 'npc', 'key' or 'com'
 * are stored whole, so getFact needs the matching form.
 */
using UnityEngine;
using System.Collections.Generic;

public class KnownFacts : MonoBehaviour
{
    public List<string> knownFacts;
    public List<string> factsThatUnlockDialogueOptions;
    private GUIScript guiScript;

    private void Start()
    {
        knownFacts = new List<string>();
        guiScript = FindObjectOfType<GUIScript>();
    }

    /// <summary>
    /// A fourth character '!' completes the task named by the code if that task is current. '?'
    /// acts only when the task is not current, completing it if the code is already known and
    /// otherwise starting it. 'ABC?' on a new code opens ABC and then stores 'ABC'. A fact under
    /// three characters makes Substring throw.
    /// </summary>
    public void setFact(string whichFact, bool truefalse)
    {
        if (truefalse)
        {
            // if this fact is the one that is meant to start or end a task, set it
            if (whichFact.Length > 3)
            {
                if (whichFact.Substring(3, 1) == "!" && FindObjectOfType<JournalManager>().currentQuests.Contains(whichFact.Substring(0, 3)))
                {
                    FindObjectOfType<JournalManager>().SetNewQuest(whichFact.Substring(0, 3), true);
                }
                else if (whichFact.Substring(3, 1) == "?" && !FindObjectOfType<JournalManager>().currentQuests.Contains(whichFact.Substring(0, 3)))
                {
                    if (knownFacts.Contains(whichFact.Substring(0, 3)))
                    {
                        FindObjectOfType<JournalManager>().SetNewQuest(whichFact.Substring(0, 3), true);
                    }
                    else
                    {
                        FindObjectOfType<JournalManager>().SetNewQuest(whichFact.Substring(0, 3), false);
                    }
                }
            }
            
            // Containment is checked before adding, so each fact is stored at most once in its
            // form.
            if (!knownFacts.Contains(whichFact.Substring(0,3)) && whichFact.Substring(0, 3) != "npc" && whichFact.Substring(0, 3) != "key" && whichFact.Substring(0, 3) != "com")
            {
                knownFacts.Add(whichFact.Substring(0, 3));
            }
            else if ( ((whichFact.Substring(0, 3) == "npc") && !knownFacts.Contains(whichFact)) || (whichFact.Substring(0, 3) == "key" && !knownFacts.Contains(whichFact) || (whichFact.Substring(0, 3) == "com" && !knownFacts.Contains(whichFact))))
            {
                knownFacts.Add(whichFact);
            }
            if(factsThatUnlockDialogueOptions.Contains(whichFact.Substring(0, 3)))
            {
                FlashUnlockedTopic();
            }
            // check to see if anything in the scene should change as a result
            StateChanger[] allStateChangers = FindObjectsOfType<StateChanger>();
            // StateChangers match on the three-letter code only, so 'npc' facts with different
            // endings trigger the same changers.
            foreach (StateChanger thisStateChanger in allStateChangers)
            {
                if (thisStateChanger.whichFact == whichFact.Substring(0, 3))
                {
                    thisStateChanger.ChangeState();
                }
            }
        }
        else
        {
            // if it's not been set to true, remove from list (npc, key and com facts are stored in full)
            if (whichFact.Substring(0, 3) == "npc" || whichFact.Substring(0, 3) == "key" || whichFact.Substring(0, 3) == "com")
            {
                // Removal mirrors storage: the full string for the three prefixed kinds, the code
                // for the rest.
                knownFacts.Remove(whichFact);
            }
            else
            {
                knownFacts.Remove(whichFact.Substring(0, 3));
            }
        }
    }

    public void FlashUnlockedTopic()
    {
        guiScript.newTopicAnimator.Play("unlocked_topic");
    }

    /// <summary>
    /// Exact, case-sensitive match against the stored form.
    /// </summary>
    public bool getFact(string whichFact)
    {
        if (knownFacts.Contains(whichFact))
        {
            return true;
        }
        return false;
    }

    public void ClearKnownFacts()
    {
        // clear list
        knownFacts.Clear();
    }
}

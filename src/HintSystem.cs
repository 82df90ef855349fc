using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Is used for progressive hints for the investigator.
public class HintSystem : MonoBehaviour {

	private JournalManager questLog;
    private GUIScript guiScript;
    private InteractScript interactScript;
    private MoveScript moveScript;
    private DialogScript dialogScript;

    public string[] currentHints;

    private GameObject hintBubble;
    private GameObject hintBubbleBorder;
    private Dictionary<string, string> allHints = new Dictionary<string, string>();
    private float hintWaitTime = 5f;
    public bool listeningToHints;

    [HideInInspector]
    public GameObject currentPhonebooth;
    public string currentHintsList;

	void Start () {
        // Initiates the scripts needed for the hint system and reads the quest hints.
        FindScripts();
        ReadQuestHints();
	}

    // Updates the hint bubble position so it is always over the phonebooth.
	void Update () {
		// Both bubble objects exist only between GiveHints creating them and ExitHints destroying
		// them, so this block is skipped outside a hint session.
		if(hintBubble != null && hintBubbleBorder != null)
        {
            // Projects the booth's world position into screen space each frame, so the bubble
            // follows the booth as the camera moves.
            hintBubble.transform.position = moveScript.mainCamera.WorldToScreenPoint(currentPhonebooth.transform.position);
            hintBubbleBorder.transform.position = hintBubble.transform.position;
            // Copies the bubble image's size onto the border so the border keeps wrapping the text
            // as it grows or shrinks.
            hintBubbleBorder.GetComponent<Image>().rectTransform.sizeDelta = hintBubble.GetComponentInChildren<Image>().rectTransform.sizeDelta;
            hintBubbleBorder.GetComponentInChildren<TailFinder>().gameObject.SetActive(true);
        }
	}

    // Assigns the referenced scripts to variables.
    void FindScripts()
    {
        questLog = FindObjectOfType<JournalManager>();
        guiScript = FindObjectOfType<GUIScript>();
        interactScript = FindObjectOfType<InteractScript>();
        moveScript = FindObjectOfType<MoveScript>();
        dialogScript = FindObjectOfType<DialogScript>();
    }

    // Called by the NPC telling the players it's time to talk to the phonebooth.
    public void CallInvestigator()
    {
        // Clears the description and hover text.
        interactScript.SetHoverText(null);

        // This needs to be true or the bubble will not show.
        listeningToHints = true;

        // Initiates the current hints array.
        currentHints = new string[99];
        // Next free slot in currentHints, and also the number of hints collected so far.
        int _hintCount = 0;

        // Checks for each hint if the quest is in the player's quest log. If it is, then the hint is added to the current hints list.
        foreach (KeyValuePair<string, string> _thisKeyValuePair in allHints)
        {
            // Hints are keyed by quest id, so only quests currently in the quest log contribute a
            // hint.
            if (questLog.currentQuests.Contains(_thisKeyValuePair.Key))
            {
                // The array holds 99 slots, so a hundredth matching quest would throw
                // IndexOutOfRangeException.
                currentHints[_hintCount] = _thisKeyValuePair.Value;
                _hintCount += 1;
            }
        }

        // Starts the coroutine for showing hints.
        StartCoroutine(GiveHints());

    }

    // Coroutine for showing hints.
    IEnumerator GiveHints()
    {
        // Starts from empty so the notebook list only holds hints from this call.
        currentHintsList = string.Empty;

        // Creates the label for the hint bubble.
        hintBubble = Instantiate(dialogScript.speechBubble, guiScript.allGUI.transform);
        hintBubbleBorder = Instantiate(dialogScript.bubbleBorder, guiScript.allGUI.transform);

        // Set the starting text for the hint bubble and never show the empty text.
        string _bubbleText;
        // Key "000" holds the opening line; if it is absent the out value is null and Substring
        // throws.
        allHints.TryGetValue("000", out _bubbleText);
        // Drops the last character of each stored text, so every stored entry carries one trailing
        // character that must not be shown.
        hintBubble.GetComponentInChildren<Text>().text = _bubbleText.Substring(0, _bubbleText.Length - 1);

        // Wait before going to the next line.
        yield return new WaitForSeconds(hintWaitTime);

        // Shows the hints in the current hints array.
        foreach (string _thisHint in currentHints)
        {
            // If it is not empty, shows the hint in the hint bubble and adds it to the string for the notebook.
            if (_thisHint != string.Empty && _thisHint != null)
            {
                hintBubble.GetComponentInChildren<Text>().text = _thisHint.Substring(0, _thisHint.Length - 1);
                // Each shown hint becomes a new bulleted line, e.g. two hints give "\n - A\n - B".
                currentHintsList = currentHintsList + "\n - " + _thisHint.Substring(0, _thisHint.Length - 1);
                // One wait of hintWaitTime (5 seconds) per shown hint; unused null slots cost no
                // time.
                yield return new WaitForSeconds(hintWaitTime);
            }

        }

        // Set the closing line of dialog and wait for a while.
        allHints.TryGetValue("999", out _bubbleText);
        hintBubble.GetComponentInChildren<Text>().text = _bubbleText.Substring(0, _bubbleText.Length - 1);
        yield return new WaitForSeconds(hintWaitTime);

        // Exit from hints.
        ExitHints();
    }

    // Destroys the bubble.
    void ExitHints()
    {
        Destroy(hintBubble);
        Destroy(hintBubbleBorder);
        // Cleared last so listeners see the session end only once the bubble is gone.
        listeningToHints = false;
    }

    // Reads the hints of the language in use into allHints. Each entry starts with "+", then the
    // 3-character quest id ("000" is the opening line and "999" the closing line), a space and the
    // hint, which keeps its last character (the line break) for GiveHints to drop.
    void ReadQuestHints()
    {
        allHints.Clear();
        TextAsset _hintsFile = Resources.Load("Localization/questhints_" + FindObjectOfType<SettingsScript>().currentLanguage) as TextAsset;
        foreach (string _thisEntry in _hintsFile.text.Split('+'))
        {
            // The text before the first "+" is no entry.
            if (_thisEntry.Length > 4)
            {
                allHints[_thisEntry.Substring(0, 3)] = _thisEntry.Substring(4);
            }
        }
    }

    // Phonebooth lets the system know that it is the current phonebooth that is interacting.
    public void SetCurrentPhonebooth(GameObject thisObject)
    {
        currentPhonebooth = thisObject;
    }
}

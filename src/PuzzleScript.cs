using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs one of two sentence-completion puzzles, with separate button sets for desktop and touch
/// builds; each sentence fragment takes its answers from the next block of answer strings.
/// </summary>
public class PuzzleScript : MonoBehaviour {

    public GameObject puzzleObject;
    public GameObject restart;

    public bool isInPuzzle;

    public Text puzzleText; // text under the puzzle 

    // different texts/answers/correct answers for every puzzle
    public string[] firstPuzzleTexts;
    public string[] firstPuzzleAnswers;
    public int[] firstCorrectAnswers;

    public string[] secondPuzzleTexts;
    public string[] secondPuzzleAnswers;
    public int[] secondCorrectAnswers;

    public string[] setsFactTrue; // name of Fact set when puzzle done (array order = puzzles order)
    public string[] setsFactTrueAlt; // name of second Fact set when puzzle done (array order = puzzles order)

    private string[] currentPuzzleTexts;
    private string[] currentPuzzleAnswers;
    private int[] currentCorrectAnswers;

    public Button[] allAnswerButtonsPC; // all buttons with possible answers
    public Button[] allAnswerButtonsMobile; // all buttons with possible answers

    public int[] playersAnswers; // which answers player has given

    private int currentPuzzle; // which puzzle is currently active
    private int textCounter; // how many texts have been shown already
    public int answerCounter; // how many answers have been shown already
    private int noOfCorrect; // how many times answers selected right

    /// <summary>
    /// Index 0 holds the first puzzle and index 1 the second, so StartAPuzzle only accepts 0 or 1
    /// and the fact name arrays must follow the same order.
    /// </summary>
    private string[][] allPuzzleTexts = new string[2][];
    private string[][] allPuzzleAnswers = new string[2][];
    private int[][] allCorrectAnswers = new int[2][];

    private GUIScript guiScript;
    private MoveScript moveScript;
    private AudioManager audioManager;
    private JournalManager journalManager;
    private DialogScript dialogScript;
    private SettingsScript settingsScript;

    void Start () {
        //all the puzzles put into 2D arrays for easier shuffling
        allPuzzleTexts[0] = firstPuzzleTexts;
        allPuzzleAnswers[0] = firstPuzzleAnswers;
        allCorrectAnswers[0] = firstCorrectAnswers;

        allPuzzleTexts[1] = secondPuzzleTexts;
        allPuzzleAnswers[1] = secondPuzzleAnswers;
        allCorrectAnswers[1] = secondCorrectAnswers;

        puzzleObject.SetActive(false);
        FindScript();
        // Reset blanks the button labels but leaves them active; RemovePuzzle is the call that
        // hides them.
        Reset();
    }

    private void FindScript() {

        guiScript = FindObjectOfType<GUIScript>();
        moveScript = FindObjectOfType<MoveScript>();
        audioManager = FindObjectOfType<AudioManager>();
        journalManager = FindObjectOfType<JournalManager>();
        dialogScript = FindObjectOfType<DialogScript>();
        settingsScript = FindObjectOfType<SettingsScript>();
    }

    //clears out whatever is in the puzzle GUI (to ensure it's empty)
    private void Reset() {

        puzzleText.text = string.Empty;

        // The labels are found even while the journal page that holds the buttons is closed.
        foreach (Button button in allAnswerButtonsPC) {
            button.GetComponentInChildren<Text>(true).text = string.Empty;
        }

        foreach (Button button in allAnswerButtonsMobile) {
            button.GetComponentInChildren<Text>(true).text = string.Empty;
        }

        isInPuzzle=false;
        restart.SetActive(false);
    }

    //clears out whatever is in the puzzle GUI (to ensure it's empty)
    public void RemovePuzzle() {

        puzzleText.text = string.Empty;

        foreach (Button button in allAnswerButtonsPC) {
            button.gameObject.SetActive(false);
        }

        foreach (Button button in allAnswerButtonsMobile) {
            button.gameObject.SetActive(false);
        }

        restart.SetActive(false);
        puzzleObject.SetActive(false);
    }

    // before creating new puzzle check which one it was and set all script values
    public void StartAPuzzle (int whichPuzzle) {

        currentPuzzle = whichPuzzle;
        currentPuzzleTexts = allPuzzleTexts[currentPuzzle];
        currentPuzzleAnswers = allPuzzleAnswers[currentPuzzle];
        currentCorrectAnswers = allCorrectAnswers[currentPuzzle];
        // Sized from the correct answer list, so each puzzle needs exactly as many correct entries
        // as text fragments, or PressedAnswer indexes past the end.
        playersAnswers = new int[currentCorrectAnswers.Length];

        // The lookups are repeated here in case this runs before Start has filled them.
        if (guiScript == null) { FindScript(); }

        guiScript.CloseAll();
        guiScript.OpenLog();
        puzzleObject.SetActive(true);

        audioManager.PlayPitchedSFX("bookopen");
        isInPuzzle = true;
        moveScript.isInPuzzle = isInPuzzle;

        journalManager.Quiz();
        InitiatePuzzle();

        if (dialogScript.isInDialog) {
            dialogScript.ExitDialogueImmediately();
        }
    }

    //when the textcounter is 0 start a new puzzle
    public void InitiatePuzzle() {

        // Restarting through the restart button lands here, so all three counters must go back to
        // zero before buttons are filled again.
        textCounter = 0;
        answerCounter = 0;
        noOfCorrect = 0;

        // to ensure checking only after puzzle ended
        foreach (int i in playersAnswers) {
            playersAnswers[System.Array.IndexOf(playersAnswers, i)] = 0;
        }

        if (puzzleText != null && currentPuzzleTexts != null) {
            // The trailing "..." is three characters, and PressedAnswer removes exactly three
            // before appending the chosen answer.
            puzzleText.text = currentPuzzleTexts[textCounter] + "...";
        }

        SetButtons();
    }

    // selects and shows buttons of applicable PC/mobile (for keyboard/mouse use)
    private void SetButtons() {
        if (settingsScript.isMobileBuild == false) {
            foreach (Button PCbutton in allAnswerButtonsPC) {
                if (settingsScript.isConsoleBuild == true) {
                    // On console builds only the first button of each block of four gets focus,
                    // and only for the first five blocks.
                    if (answerCounter==0 || answerCounter == 4 || answerCounter == 8 || answerCounter == 12 || answerCounter == 16) {
                        PCbutton.Select();
                    }
                }
                PCbutton.gameObject.SetActive(true);
                if (currentPuzzleAnswers != null) {
                    PCbutton.GetComponentInChildren<Text>(true).text = currentPuzzleAnswers[answerCounter];
                }
                answerCounter++;
            }
        }

        // selects and shows buttons of applicable PC/mobile (for touch device use)
        else {
            foreach (Button MobileButton in allAnswerButtonsMobile) {
                MobileButton.gameObject.SetActive(true);
                if (currentPuzzleAnswers != null) {
                    MobileButton.GetComponentInChildren<Text>(true).text = currentPuzzleAnswers[answerCounter];
                }
                answerCounter++;
            }
        }

        restart.SetActive(false);
    }
    
    //gives the text and answer that was selected to the Log
    public void PressedAnswer (GameObject thisAnswer) {

        // color of text changes to black when answer given
        thisAnswer.GetComponentInChildren<Text>().color = new Color(0, 0, 0, 1);
        audioManager.PlayPitchedSFX("select");

        // chooses right answer position for PC/mobile version
        if (settingsScript.isMobileBuild) {
            // Stored one-based (the first button gives 1), so the correct answer arrays must be
            // one-based too, and 0 stays free to mean no answer.
            playersAnswers[textCounter] = System.Array.IndexOf(allAnswerButtonsMobile, thisAnswer.GetComponent<Button>()) + 1;
        }
        else {
            playersAnswers[textCounter] = System.Array.IndexOf(allAnswerButtonsPC, thisAnswer.GetComponent<Button>()) + 1;
        }

        textCounter++;

        // if not at the end of the texts give said answer and start the SetButtons-method again
        if (textCounter < currentPuzzleTexts.Length) {
            // Cuts the "..." added to the previous fragment and continues the sentence with the
            // chosen answer and the next fragment.
            puzzleText.text = puzzleText.text.Substring(0, puzzleText.text.Length-3) + " " +
                thisAnswer.GetComponentInChildren<Text>().text + 
                " " + currentPuzzleTexts[textCounter] + "...";

            SetButtons();

            audioManager.PlayPitchedSFX("writing");
        }

        // if at the end of the texts finish the puzzle
        else {
            puzzleText.text = puzzleText.text.Substring(0, puzzleText.text.Length - 3) + " " + thisAnswer.GetComponentInChildren<Text>().text + 
                ".";

            // Answers are only checked after the last fragment, once playersAnswers is full.
            StartCoroutine(CheckAnswer());
        }
    }

    // what happens after select last answer in puzzle
    IEnumerator CheckAnswer() {

        // checking how many of the selected answes were right
        int counter = 0;
        foreach (int i in playersAnswers) {
            if (i == currentCorrectAnswers[counter]) {
                noOfCorrect++;
            }
            counter++;
        }

        // hiding all the buttons of either PC/mobile versions
        foreach (Button PCbutton in allAnswerButtonsPC) {
            PCbutton.gameObject.SetActive(false);
        }
        foreach (Button MobileButton in allAnswerButtonsMobile) {
            MobileButton.gameObject.SetActive(false);
        }

        // found the right answer
        if (noOfCorrect == 4) {

            if (currentPuzzle == 0) {
                puzzleText.text += "\n\nI think this should be correct!\nBut where to start looking?\nMaybe there someone in Duberdon I can ask for advice.";
            }
            else if (currentPuzzle == 1) {
                puzzleText.text += "\n\nNot too bad. This might be good enough to grant me entry.";
            }
        }

        // if answer was wrong the puzzle needs to be reset (option to restart the puzzle appears)
        else {
            if (currentPuzzle == 0) {
                puzzleText.text += "\n\nNo... It feels like I missed something...";
            }
            else if (currentPuzzle == 1) {
                puzzleText.text += "\n\nHm... I think I can do better than this.";
            }
            puzzleObject.GetComponentInParent<Animator>().Play("tasklogNope");
            audioManager.PlayPitchedSFX("voice/Prot/hmno");

            restart.SetActive(true);
        }

        // setting Fact true
        if (noOfCorrect == 4) {
            // An empty or null name means this puzzle sets no quest; the alt array sets a known
            // fact instead.
            if (setsFactTrue[currentPuzzle] != null && setsFactTrue[currentPuzzle] != string.Empty) {
                FindObjectOfType<JournalManager>().SetNewQuest(setsFactTrue[currentPuzzle], false);
            }
            if (setsFactTrueAlt[currentPuzzle] != null && setsFactTrueAlt[currentPuzzle] != string.Empty) {
                FindObjectOfType<KnownFacts>().setFact(setsFactTrueAlt[currentPuzzle], true);
            }
            yield return new WaitForSeconds(0);
        }
    }
}

using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class JournalManager : MonoBehaviour
{
    /// <summary>
    /// Maps each task code to its description text as parsed by AddQuests, and is cleared and
    /// refilled on every AddQuests call.
    /// </summary>
    public Dictionary<string, string> allQuests = new Dictionary<string, string>();
    /// <summary>
    /// Maps a task code to the code that SetNewQuest starts as soon as the key is marked done, for
    /// example finishing LE1 starts LE2.
    /// </summary>
    private Dictionary<string, string> questPairs;
    /// <summary>
    /// Codes whose entry in the task list began with '*'. WriteCurrentTaskLog appends
    /// mandatoryMarker to them when hints are on.
    /// </summary>
    public List<string> mandatoryQuests;
    /// <summary>
    /// SetNewQuest moves codes from the current list to the done list. The log writers skip any
    /// code that has no entry in allQuests.
    /// </summary>
    public List<string> currentQuests;
    public List<string> doneQuests;

    public Animator newQuestLog;
    public Animator taskAlert;

    /// <summary>
    /// Suffix drawn after mandatory task lines; by default it is a space and an asterisk.
    /// </summary>
    public string mandatoryMarker = " *";

    public Text questLogText;
    public Text taskLogLeft;
    public Text taskLogRight;
    public GameObject quizPage;

    private bool waitTurn;
    private bool isWaitingTurn;
    private float waitTime;

    private string whichquest;

    private string readQuests;
    private TextAsset fetchedTaskList;

    /// <summary>
    /// Overwritten on every task-log write, to 4 when the font size setting is 30 and to 2
    /// otherwise, so the inspector value does not survive the first redraw.
    /// </summary>
    public int entriesPerPage = 3;
    /// <summary>
    /// The three page counters hold the number of the left-hand page and move in steps of 2 from 1,
    /// because each draw fills a pair of pages.
    /// </summary>
    private int currentCurrentTaskPage = 1;
    private int currentDoneTaskPage = 1;
    private int currentLogPage = 1;

    /// <summary>
    /// Progress counters shown beside the CLU and CLE tasks as found/total. Evidence and TidyUp
    /// finish those tasks when the count equals the total exactly.
    /// </summary>
    public int noofevidence;
    public int totalevidence = 7;
    public int nooftidy;
    public int totaltidy = 5;

    private PuzzleScript puzzleScript;
    private EssentialItems essentials;
    private InventoryScript inventoryScript;
    private GUIScript guiScript;
    private AnalyticsScript analyticsScript;
    private HintSystem hintSystem;
    private SaveScript saveScript;
    private AudioManager audioManager;
    private AchievementScript achievementScript;
    private SettingsScript settingsScript;

    public GameObject leftFlipButton;
    public GameObject rightFlipButton;

    public InputField notesLeft;
    public InputField notesRight;

    public Animator bookmark01BackAnim;
    public Animator bookmark02BackAnim;
    public Animator bookmark03BackAnim;
    public Animator bookmark04BackAnim;
    public Animator bookmark05BackAnim;

    public Animator bookmark01FrontAnim;
    public Animator bookmark02FrontAnim;
    public Animator bookmark03FrontAnim;
    public Animator bookmark04FrontAnim;
    public Animator bookmark05FrontAnim;

    /// <summary>
    /// Bookmark animators of the tab opened last; AllButtonsOff plays their 'out' state before
    /// another tab opens.
    /// </summary>
    private Animator previousBackAnimator;
    private Animator previousFrontAnimator;

    /// <summary>
    /// Text of the two note pages, copied into the input fields by Notes and back out by
    /// TypeInFreeformNote.
    /// </summary>
    public string freeformNoteLeft;
    public string freeformNoteRight;

    /// <summary>
    /// The tab methods leave at most one of these true. They choose which list LeftFlip, RightFlip
    /// and SetFlipsOnOff act on, and all false hides both flip buttons.
    /// </summary>
    private bool currentTasksOpen;
    private bool doneTasksOpen;
    private bool logOpen;
    /// <summary>
    /// Set by the latest log write when some entry falls beyond the right-hand page, which tells
    /// SetFlipsOnOff to show the right flip button.
    /// </summary>
    public bool thereAreMoreTasks;

    public GameObject mandatoryHelp;

    public Animator pageFlipAnimator;

    /// <summary>
    /// The lists are created here rather than in field initializers, so SetNewQuest and AddToLog
    /// depend on Start having run. FindScripts comes first because AddQuests reads
    /// settingsScript.hintLevel.
    /// </summary>
    private void Start()
    {
            FindScripts();
            // create dictionaries of which quests to show, plus a list of quests that either follow on from one another or are mutually exclusive
            currentQuests = new List<string>();
            doneQuests = new List<string>();
            mandatoryQuests = new List<string>();
            allInteractions = new List<string>();
            AddQuests();
            SetQuestPairs();
    }

    /// <summary>
    /// FindObjectOfType returns null when no such object is active, which is why other methods call
    /// this again on a null reference before use.
    /// </summary>
    private void FindScripts()
    {
        puzzleScript = FindObjectOfType<PuzzleScript>();
        essentials = FindObjectOfType<EssentialItems>();
        inventoryScript = FindObjectOfType<InventoryScript>();
        guiScript = FindObjectOfType<GUIScript>();
        analyticsScript = FindObjectOfType<AnalyticsScript>();
        hintSystem = FindObjectOfType<HintSystem>();
        saveScript = FindObjectOfType<SaveScript>();
        audioManager = FindObjectOfType<AudioManager>();
        achievementScript = FindObjectOfType<AchievementScript>();
        settingsScript = FindObjectOfType<SettingsScript>();
    }

    private void SetQuestPairs()
    {
        // enter any pairs of tasks that follow on from one another, value will automatically start after key is done
        questPairs = new Dictionary<string, string>();
        // Dictionary.Add throws on a repeated key, so each task can chain to at most one
        // follow-up.
        questPairs.Add("LE1", "LE2");
        questPairs.Add("LE2", "LE3");
    }

    /// <summary>
    /// Opens the three starting tasks, which are the same three codes whose completion unlocks
    /// achievement A01 in SetNewQuest.
    /// </summary>
    public void SetStartQuests()
    {
        SetNewQuest("AR3",false);
        SetNewQuest("GOO",false);
        SetNewQuest("CLE",false);
    }

    /// <summary>
    /// Parses a character stream in which each entry starts with '+' (optional) or '*' (mandatory),
    /// followed by a code and then a description that runs to the next marker. With '+KEY find it',
    /// the '+' resets start to 0, K, E and Y are read at positions 1 to 3, the space at position 4
    /// ends the code, and the rest, line breaks included, becomes the description.
    /// </summary>
    public void AddQuests()
    {
        allQuests.Clear();
        // lookup the current language
        fetchedTaskList = Resources.Load("Localization/tasklist_" + FindObjectOfType<SettingsScript>().currentLanguage) as TextAsset;
        // with start at 0, start position of the text array
        int start = 0;
        // with linecount at 0, the count of the lines in the array
        int linecount = 0;
        // with taskcode as a string, the 3 letters of the code for this task e.g. KEY
        string taskdetails = string.Empty;
        string taskcode = string.Empty;
        // with bool addnext as false, whether we're adding a line in the next loop around
        bool addnext = false;
        // with bool this is mandatory as false, whether this task is mandatory or optional
        bool thisIsMandatory = false;
        // True between '(' and ')'. Bracketed text is a hint, kept in descriptions only when
        // hintLevel is 2.
        bool inBrackets = false;
        // loop through all the lines in the textfile in turn
        foreach (char thischar in fetchedTaskList.text)
        {
            // check for the plus sign at the start of every line, that means a new entry in the quest list
            if (thischar.ToString() == "+" || thischar.ToString() == "*")
            {
                addnext = true;
                // if there are entries on the list, add the taskname and description to the text we're putting on the screen
                if (linecount != 0)
                {
                    // Dictionary.Add throws ArgumentException if two entries share a code.
                    allQuests.Add(taskcode, taskdetails);
                }
                // if this task was marked as mandatory, add it to the mandatory list
                if (thisIsMandatory == true)
                {
                    // thisIsMandatory still describes the entry just stored, because it is
                    // reassigned only below, for the new entry.
                    mandatoryQuests.Add(taskcode);
                }
                // check for an * indicating this is a mandatory task
                if (thischar.ToString() == "*")
                {
                    thisIsMandatory = true;
                }
                else
                {
                    thisIsMandatory = false;
                }
                linecount++;
                // clear string and start count of each line
                taskdetails = string.Empty;
                taskcode = string.Empty;
                start = 0;
            }
            // hint bracket start
            else if (thischar.ToString() == "(")
            {
                inBrackets = true;
            }
            // hint bracket end
            else if (thischar.ToString() == ")")
            {
                inBrackets = false;
            }
            // if the flag has previously been set for "add the next line", set to true if the line starts with a + in the last loop around
            if (addnext)
            {
                // Markers and spaces never join a code; the marker itself arrives here at start 0
                // and is skipped.
                if (thischar.ToString() != "+" && thischar.ToString() != "*" && thischar.ToString() != " ")
                {
                    // add to the temporary string variable that will become the line's name
                    taskcode += thischar.ToString();
                }
                // if it's gone past position 4 (the length of the taskname), that's all the taskname, no more to add
                if (start >= 4)
                {
                    // The character at position 4 is tested for adding before this cutoff, so
                    // codes come from positions 1 to 4, minus spaces. A three-letter code followed
                    // by a space yields three letters.
                    addnext = false;
                }
            }
            // if it's not a line with a taskcode, add to the string that will become the line's description, with spaces in it
            else
            {
                // Below hint level 2, brackets and their contents are dropped. '(' has already set
                // inBrackets, and ')' has just cleared it, so the extra test excludes the closing
                // bracket itself. Level 2 keeps all text, brackets included.
                if (settingsScript.hintLevel == 2 || (settingsScript.hintLevel < 2 && !inBrackets && thischar.ToString() != ")"))
                {
                    taskdetails += thischar.ToString();
                }
            }
            // start is reset to 0 at each marker, so it is the character's offset within the
            // entry.
            start++;
        }
        // add the final task to the list
        allQuests.Add(taskcode, taskdetails);
        // display the list of quests in the journal UI onscreen
        WriteCurrentTaskLog();
    }

    /// <summary>
    /// Only the first three characters matter, so 'CLU!' and 'CLU' name the same task, and a string
    /// under three characters makes Substring throw. Codes missing from allQuests change nothing
    /// except through the achievement check at the end.
    /// </summary>
    public void SetNewQuest(string thisquest, bool isDone)
    {
        whichquest = thisquest.Substring(0, 3);
        if (allQuests.ContainsKey(whichquest))
        {
            // if the player is already done with this task, take it off the current list and add to the done list
            if (isDone)
            {
                // Remove does nothing if the task was never current, so a task can be completed
                // without first being started.
                currentQuests.Remove(whichquest);
                doneQuests.Add(whichquest);
                string pairTask;
                // TryGetValue leaves pairTask null when there is no follow-up, so only chained
                // tasks recurse. LE1 done calls SetNewQuest("LE2", false), which redraws and plays
                // its own alert.
                questPairs.TryGetValue(whichquest, out pairTask);
                if (pairTask != null)
                {
                    SetNewQuest(pairTask, false);
                }
                if(analyticsScript == null)
                {
                    FindScripts();
                }
                // Reports the completed code and how many tasks are now done.
                analyticsScript.TaskDone(thisquest.Substring(0, 3), doneQuests.Count);
            }
            // if a task has been started, add it to the journal
            else
            {
                // If the player already holds the LET item, LE1 is skipped and LE2 opens in its
                // place.
                if (whichquest == "LE1" && inventoryScript.DoIHaveIt("LET")) { whichquest = "LE2"; }
                currentQuests.Add(whichquest);
                // if the task was start the password poetry puzzle, start it
                if (whichquest == "POE")
                {
                    FindObjectOfType<PuzzleScript>().StartAPuzzle(1);
                }
            }
            WriteCurrentTaskLog();
            // No sound in the menu or loading scenes, and no alert animations while a puzzle runs,
            // though the log above is still rewritten.
            if (SceneManager.GetActiveScene().name != "main-menu")
            {
                if (SceneManager.GetActiveScene().name != "loading-screen")
                {
                    audioManager.PlaySFX("ding");
                    if (!puzzleScript.isInPuzzle)
                    {
                        // The animators are fetched lazily here, through GUIScript and the object
                        // that carries TaskAlertFinder, when any of them is missing.
                        if (newQuestLog == null || taskAlert == null || guiScript == null)
                        {
                            FindScripts();
                            newQuestLog = guiScript.tasklogButtonAnimator;
                            taskAlert = FindObjectOfType<TaskAlertFinder>().gameObject.GetComponent<Animator>();
                        }
                        newQuestLog.Play("alert");
                        taskAlert.Play("taskalert");
                    }
                }
            }
        }
        // Checked on every call, unknown codes included, so A01 is requested again on each call
        // once the three start tasks are done.
        if (doneQuests.Contains("CLE") && doneQuests.Contains("AR3") && doneQuests.Contains("GOO"))
        {
            if (achievementScript == null)
            {
                FindScripts();
            }
            achievementScript.UnlockThisAchievement("A01");
        }
    }

    /// <summary>
    /// Plays the sound and the alert without changing any task.
    /// </summary>
    public void JournalAlert()
    {
        audioManager.PlaySFX("ding");
        taskAlert.Play("taskalert");
    }

    /// <summary>
    /// Draws current tasks over a pair of pages. Left takes indices from (p-1)*n up to p*n
    /// exclusive, and right takes the next n, up to (p+1)*n exclusive. With n=2 and p=1, left
    /// shows 0 to 1 and right shows 2 to 3. thereAreMoreTasks feeds the right flip button.
    /// </summary>
    public void WriteCurrentTaskLog()
    {
        if (guiScript == null)
        {
            guiScript = FindObjectOfType<GUIScript>();
        }
        if (taskLogLeft != null)
        {
            taskLogLeft.text = string.Empty;
            taskLogRight.text = string.Empty;
            // with count as 0, count of how many lines have been added, int position in list will use that
            int count = 0;
            thereAreMoreTasks = false;
            // Page size follows font size: 4 entries per page at size 30, 2 otherwise.
            if (settingsScript.fontSize == 30)
            {
                entriesPerPage = 4;
            }
            else
            {
                entriesPerPage = 2;
            }
            foreach (string displayedTask in currentQuests)
            {
                if (allQuests.ContainsKey(displayedTask))
                {
                    // With n = 4 and page 3, the left page takes indices 8 to 11, the right takes
                    // 12 to 15, and any index from 16 up sets thereAreMoreTasks.
                    if (count >= (currentCurrentTaskPage - 1) * entriesPerPage && count < currentCurrentTaskPage * entriesPerPage)
                    {
                        // Hint level 0 shows bare descriptions, with no counters or mandatory
                        // markers.
                        if (settingsScript.hintLevel == 0)
                        {
                            // Substring drops the last two characters of the stored description; a
                            // description shorter than two characters makes it throw.
                            taskLogLeft.text += "\n - " + allQuests[displayedTask].Substring(0, allQuests[displayedTask].Length - 2);
                        }
                        else
                        {
                            if (displayedTask == "CLU")
                            {
                                // CLU carries the evidence counter, such as ' (3/7)', followed by
                                // the mandatory marker.
                                taskLogLeft.text += "\n - " + allQuests[displayedTask].Substring(0, allQuests[displayedTask].Length - 2) + " (" + noofevidence + "/" + totalevidence + ")" + mandatoryMarker;
                            }
                            else if (displayedTask == "CLE")
                            {
                                taskLogLeft.text += "\n - " + allQuests[displayedTask].Substring(0, allQuests[displayedTask].Length - 2) + " (" + nooftidy + "/" + totaltidy + ")";
                            }
                            else if (mandatoryQuests.Contains(displayedTask))
                            {
                                taskLogLeft.text += "\n - " + allQuests[displayedTask].Substring(0, allQuests[displayedTask].Length - 2) + mandatoryMarker;
                            }
                            else
                            {
                                taskLogLeft.text += "\n - " + allQuests[displayedTask].Substring(0, allQuests[displayedTask].Length - 2);
                            }
                        }
                    }
                    else if (count >= currentCurrentTaskPage * entriesPerPage && count < (currentCurrentTaskPage + 1) * entriesPerPage)
                    {
                        if (settingsScript.hintLevel == 0)
                        {
                            taskLogRight.text += "\n - " + allQuests[displayedTask].Substring(0, allQuests[displayedTask].Length - 2);
                        }
                        else
                        {
                            if (displayedTask == "CLU")
                            {
                                taskLogRight.text += "\n - " + allQuests[displayedTask].Substring(0, allQuests[displayedTask].Length - 2) + " (" + noofevidence + "/" + totalevidence + ")";
                            }
                            else if (displayedTask == "CLE")
                            {
                                taskLogRight.text += "\n - " + allQuests[displayedTask].Substring(0, allQuests[displayedTask].Length - 2) + " (" + nooftidy + "/" + totaltidy + ")";
                            }
                            else if (mandatoryQuests.Contains(displayedTask))
                            {
                                taskLogRight.text += "\n - " + allQuests[displayedTask].Substring(0, allQuests[displayedTask].Length - 2) + mandatoryMarker;
                            }
                            else
                            {
                                taskLogRight.text += "\n - " + allQuests[displayedTask].Substring(0, allQuests[displayedTask].Length - 2);
                            }
                        }
                    }
                    else if (count >= (currentCurrentTaskPage + 1) * entriesPerPage)
                    {
                        thereAreMoreTasks = true;
                    }
                }
                // count advances for every code, including codes missing from allQuests, so a
                // missing code still takes a slot even though nothing is drawn for it.
                count++;
            }
        }
    }

    /// <summary>
    /// Same two-page layout as WriteCurrentTaskLog, but over doneQuests and currentDoneTaskPage,
    /// with a check-mark prefix, CLU and CLE counters at every hint level, and no mandatory marker.
    /// </summary>
    private void WriteDoneTaskLog()
    {
        if (guiScript == null)
        {
            guiScript = FindObjectOfType<GUIScript>();
        }
        if (taskLogLeft != null)
        {
            taskLogLeft.text = string.Empty;
            taskLogRight.text = string.Empty;
            // with count as 0, count of how many lines have been added, int position in list will use that
            int count = 0;
            thereAreMoreTasks = false;
            if (settingsScript.fontSize == 30)
            {
                entriesPerPage = 4;
            }
            else
            {
                entriesPerPage = 2;
            }
            foreach (string displayedTask in doneQuests)
            {
                if (allQuests.ContainsKey(displayedTask))
                {
                    if (count >= (currentDoneTaskPage - 1) * entriesPerPage && count < currentDoneTaskPage * entriesPerPage)
                    {
                        if (displayedTask == "CLU")
                        {
                            taskLogLeft.text += "\n ✓ " + allQuests[displayedTask].Substring(0, allQuests[displayedTask].Length - 2) + " (" + noofevidence + "/" + totalevidence + ")";
                        }
                        else if (displayedTask == "CLE")
                        {
                            taskLogLeft.text += "\n ✓ " + allQuests[displayedTask].Substring(0, allQuests[displayedTask].Length - 2) + " (" + nooftidy + "/" + totaltidy + ")";
                        }
                        else
                        {
                            taskLogLeft.text += "\n ✓ " + allQuests[displayedTask].Substring(0, allQuests[displayedTask].Length - 2);
                        }
                    }
                    else if (count >= currentDoneTaskPage * entriesPerPage && count < (currentDoneTaskPage + 1) * entriesPerPage)
                    {
                        if (displayedTask == "CLU")
                        {
                            taskLogRight.text += "\n ✓ " + allQuests[displayedTask].Substring(0, allQuests[displayedTask].Length - 2) + " (" + noofevidence + "/" + totalevidence + ")";
                        }
                        else if (displayedTask == "CLE")
                        {
                            taskLogRight.text += "\n ✓ " + allQuests[displayedTask].Substring(0, allQuests[displayedTask].Length - 2) + " (" + nooftidy + "/" + totaltidy + ")";
                        }
                        else
                        {
                            taskLogRight.text += "\n ✓ " + allQuests[displayedTask].Substring(0, allQuests[displayedTask].Length - 2);
                        }
                    }
                    else if (count >= (currentDoneTaskPage + 1) * entriesPerPage)
                    {
                        thereAreMoreTasks = true;
                    }
                }
                count++;
            }
        }
    }

    /// <summary>
    /// Returns both alert animations to their resting states, using the cached animators directly.
    /// </summary>
    public void RemoveAlert()
    {
        newQuestLog.Play("idle_button");
        taskAlert.Play("taskalertout");
    }

    /// <summary>
    /// Appends U+0336, the combining long stroke overlay, after every character so each one is
    /// drawn struck through; 'ab' becomes a, stroke, b, stroke.
    /// </summary>
    public string StrikeThrough(string s)
    {
        // add the strikethrough into each character of a string
        string strikethrough = string.Empty;
        foreach (char character in s)
        {
            strikethrough = strikethrough + character + '\u0336';
        }
        return strikethrough;
    }

    /// <summary>
    /// The equality test fires once, on the call that brings the count to exactly totalevidence,
    /// and only if CLU is current. It then starts puzzle 0 and completes CLU.
    /// </summary>
    public void Evidence()
    {
        // +1 to the total Evidence
        noofevidence++;

        // Redrawn before the completion check so the counter shows the new count.
        WriteCurrentTaskLog();

        // if all of the evidences have been found, set the CLU quest to done
        if ((noofevidence == totalevidence) && currentQuests.Contains("CLU"))
        {
            FindObjectOfType<PuzzleScript>().StartAPuzzle(0);
            SetNewQuest("CLU", true);
        }
    }

    /// <summary>
    /// Follows the same pattern as Evidence, for CLE, but calls made before the backpack is found
    /// are ignored entirely rather than counted later.
    /// </summary>
    public void TidyUp()
    {
        // rubbish is only counted once the player has found a backpack
        if (essentials.hasBackpack)
        {
            nooftidy++;
            WriteCurrentTaskLog();
            // when all the rubbish has been found, mark that quest as done
            if (nooftidy == totaltidy && currentQuests.Contains("CLE"))
            {
                SetNewQuest("CLE", true);
            }
        }
    }

    /// <summary>
    /// allQuests and mandatoryQuests stay as loaded, and the page counters are not reset.
    /// </summary>
    public void ClearTaskLog()
    {
        // if the player starts a new game, empty the quest lists
        currentQuests.Clear();
        doneQuests.Clear();
        allInteractions.Clear();
        noofevidence = 0;
        nooftidy = 0;
    }

    /// <summary>
    /// Does nothing before the first tab opens, because the previous animators start out null.
    /// </summary>
    private void AllButtonsOff()
    {
        // puts any open pages away
        if (previousBackAnimator != null && previousBackAnimator != null)
        {
            previousBackAnimator.Play("out");
            previousFrontAnimator.Play("out");
        }
    }

    /// <summary>
    /// Opening a tab has two stages. This method plays the bookmark and page-flip animations and
    /// sets the mode at once, and the coroutine swaps the page content 0.22 seconds later,
    /// mid-flip. The page returns to 1 each time the tab opens.
    /// </summary>
    public void ToDo()
    {
        AllButtonsOff();
        // open the to do pages
        bookmark01BackAnim.Play("in");
        bookmark01FrontAnim.Play("in");
        previousBackAnimator = bookmark01BackAnim;
        previousFrontAnimator = bookmark01FrontAnim;
        taskLogRight.gameObject.SetActive(true);
        notesRight.gameObject.SetActive(false);
        pageFlipAnimator.Play("pageflip");
        audioManager.PlaySFX("paper");
        currentTasksOpen = true;
        doneTasksOpen = false;
        logOpen = false;
        currentCurrentTaskPage = 1;
        SetFlipsOnOff();
        // setToDo sets the flip buttons again once it has rewritten the log, so the right flip
        // button follows this tab's thereAreMoreTasks.
        StartCoroutine(setToDo());

    }

    /// <summary>
    /// mandatoryHelp appears once CLU has been started, whether it is still current or already
    /// done.
    /// </summary>
    private IEnumerator setToDo()
    {
        yield return new WaitForSeconds(0.22f);
        questLogText.text = "To Do";
        taskLogLeft.gameObject.SetActive(true);
        notesLeft.gameObject.SetActive(false);
        quizPage.SetActive(false);
        if (currentQuests.Contains("CLU") || doneQuests.Contains("CLU"))
        {
            mandatoryHelp.SetActive(true);
        }
        else
        {
            mandatoryHelp.SetActive(false);
        }
        WriteCurrentTaskLog();
        SetFlipsOnOff();
    }

    public void Done()
    {
        AllButtonsOff();
        // open done pages
        bookmark02BackAnim.Play("in");
        bookmark02FrontAnim.Play("in");
        previousBackAnimator = bookmark02BackAnim;
        previousFrontAnimator = bookmark02FrontAnim;
        taskLogRight.gameObject.SetActive(true);
        notesRight.gameObject.SetActive(false);
        pageFlipAnimator.Play("pageflip");
        audioManager.PlaySFX("paper");
        currentTasksOpen = false;
        doneTasksOpen = true;
        logOpen = false;
        currentDoneTaskPage = 1;
        SetFlipsOnOff();
        StartCoroutine(setDone());

    }

    private IEnumerator setDone()
    {
        yield return new WaitForSeconds(0.22f);
        questLogText.text = "Done Tasks";
        taskLogLeft.gameObject.SetActive(true);
        notesLeft.gameObject.SetActive(false);
        quizPage.SetActive(false);
        WriteDoneTaskLog();
        SetFlipsOnOff();
        mandatoryHelp.SetActive(false);
    }

    /// <summary>
    /// Clearing all three mode flags makes SetFlipsOnOff hide both flip buttons. The hints are one
    /// block on the left page, with the right page hidden.
    /// </summary>
    public void Hints()
    {
        AllButtonsOff();
        // open the hints pages
        bookmark03BackAnim.Play("in");
        bookmark03FrontAnim.Play("in");
        previousBackAnimator = bookmark03BackAnim;
        previousFrontAnimator = bookmark03FrontAnim;
        taskLogRight.gameObject.SetActive(false);
        quizPage.SetActive(false);
        currentTasksOpen = false;
        doneTasksOpen = false;
        logOpen = false;
        notesRight.gameObject.SetActive(false);
        pageFlipAnimator.Play("pageflip");
        audioManager.PlaySFX("paper");
        SetFlipsOnOff();
        StartCoroutine(setHints());
    }

    private IEnumerator setHints()
    {
        yield return new WaitForSeconds(0.22f);
        questLogText.text = "Hints";
        notesLeft.gameObject.SetActive(false);
        quizPage.SetActive(false);
        taskLogLeft.gameObject.SetActive(true);
        // Shows the hint system's prepared string as it is, without paging.
        taskLogLeft.text = hintSystem.currentHintsList;
        mandatoryHelp.SetActive(false);
    }

    /// <summary>
    /// The saved note strings go into the input fields before the fields appear, so editing resumes
    /// from the text last stored by TypeInFreeformNote.
    /// </summary>
    public void Notes()
    {
        AllButtonsOff();
        // open notes pages
        bookmark04BackAnim.Play("in");
        bookmark04FrontAnim.Play("in");
        previousBackAnimator = bookmark04BackAnim;
        previousFrontAnimator = bookmark04FrontAnim;
        taskLogRight.gameObject.SetActive(false);
        currentTasksOpen = false;
        doneTasksOpen = false;
        logOpen = false;
        notesRight.gameObject.SetActive(true);
        pageFlipAnimator.Play("pageflip");
        audioManager.PlaySFX("paper");
        notesLeft.text = freeformNoteLeft;
        notesRight.text = freeformNoteRight;
        SetFlipsOnOff();
        StartCoroutine(setNotes());
    }

    private IEnumerator setNotes()
    {
        yield return new WaitForSeconds(0.22f);
        questLogText.text = "Notes";
        notesLeft.gameObject.SetActive(true);
        quizPage.SetActive(false);
        taskLogLeft.gameObject.SetActive(false);
        mandatoryHelp.SetActive(false);
    }

    /// <summary>
    /// The quiz page replaces both text pages, under the header 'Analysis'.
    /// </summary>
    public void Quiz()
    {
        AllButtonsOff();
        // open quiz pages
        bookmark05BackAnim.Play("in");
        bookmark05FrontAnim.Play("in");
        previousBackAnimator = bookmark05BackAnim;
        previousFrontAnimator = bookmark05FrontAnim;
        taskLogRight.gameObject.SetActive(false);
        currentTasksOpen = false;
        doneTasksOpen = false;
        logOpen = false;
        notesRight.gameObject.SetActive(false);
        pageFlipAnimator.Play("pageflip");
        audioManager.PlaySFX("paper");
        SetFlipsOnOff();
        StartCoroutine(setQuiz());

    }

    private IEnumerator setQuiz()
    {
        yield return new WaitForSeconds(0.22f);
        questLogText.text = "Analysis";
        quizPage.SetActive(true);
        notesLeft.gameObject.SetActive(false);
        taskLogLeft.gameObject.SetActive(false);
        mandatoryHelp.SetActive(false);
    }

    /// <summary>
    /// Reuses the third bookmark's animators and sets only logOpen. The flip buttons are set later
    /// in setLog, after WriteLog, not here.
    /// </summary>
    public void Log()
    {
        AllButtonsOff();
        bookmark03BackAnim.Play("in");
        bookmark03FrontAnim.Play("in");
        previousBackAnimator = bookmark03BackAnim;
        previousFrontAnimator = bookmark03FrontAnim;
        taskLogRight.gameObject.SetActive(false);
        quizPage.SetActive(false);
        currentTasksOpen = false;
        doneTasksOpen = false;
        logOpen = true;
        notesRight.gameObject.SetActive(false);
        currentLogPage = 1;
        pageFlipAnimator.Play("pageflip");
        audioManager.PlaySFX("paper");
        StartCoroutine(setLog());

    }

    private IEnumerator setLog()
    {
        yield return new WaitForSeconds(0.22f);
        questLogText.text = "Log";
        notesLeft.gameObject.SetActive(false);
        quizPage.SetActive(false);
        taskLogLeft.gameObject.SetActive(true);
        taskLogRight.gameObject.SetActive(true);
        mandatoryHelp.SetActive(false);
        WriteLog();
        SetFlipsOnOff();
    }

    private void WriteLog()
    {
        if (guiScript == null)
        {
            guiScript = FindObjectOfType<GUIScript>();
        }
        List<string> linesForRight = new List<string>();
        List<string> linesForLeft = new List<string>();
        if (taskLogLeft != null)
        {
            taskLogLeft.text = string.Empty;
            taskLogRight.text = string.Empty;
            // with count as 0, count of how many lines have been added, int position in list will use that
            int count = 0;
            thereAreMoreTasks = false;
            foreach (string thisLine in allInteractions)
            {
                if (settingsScript.fontSize == 30)
                {
                    if (count >= (currentLogPage - 1) * 4 && count < currentLogPage * 4)
                    {
                        linesForLeft.Add(thisLine);
                    }
                    else if (count >= currentLogPage * 4 && count < ((currentLogPage + 1) * 4))
                    {
                        linesForRight.Add(thisLine);
                    }
                    else if (count >= (currentLogPage + 1) * 4)
                    {
                        thereAreMoreTasks = true;
                        break;
                    }
                }
                else
                {
                    if (count >= (currentLogPage - 1) * 3 && count < currentLogPage * 3)
                    {
                        linesForLeft.Add(thisLine);
                    }
                    else if (count >= currentLogPage * 3 && count < ((currentLogPage + 1) * 3))
                    {
                        linesForRight.Add(thisLine);
                    }
                    else if (count >= (currentLogPage + 1) * 3)
                    {
                        thereAreMoreTasks = true;
                        break;
                    }
                }
                count++;
            }
            // The two pages are separate Text components, so filling the right one first does not
            // change the result.
            foreach (string thisLine in linesForRight)
            {
                taskLogRight.text += "\n- " + thisLine;
            }
            foreach (string thisLine in linesForLeft)
            {
                taskLogLeft.text += "\n- " + thisLine;
            }
        }
    }

    /// <summary>
    /// Every logged line in order; AddToLog appends to it and WriteLog pages through it.
    /// </summary>
    public List<string> allInteractions;
    /// <summary>
    /// Last line passed to AddToLog, empty ones included, used to drop an immediate repeat.
    /// </summary>
    string previousLogLine = string.Empty;
    /// <summary>
    /// A line equal to the one just before it is ignored, though the same line can be logged again
    /// after a different one. Empty strings and a lone newline are never stored but still become
    /// previousLogLine. Each stored line rebuilds the whole log as newline-prefixed lines for
    /// SaveInteractionLog, so the cost grows with the log's length.
    /// </summary>
    public void AddToLog(string thisLine)
    {
        if (thisLine != previousLogLine)
        {
            if (saveScript == null)
            {
                FindScripts();
            }
            if (thisLine != string.Empty && thisLine != "\n")
            {
                allInteractions.Add(thisLine);
                string fullLog = string.Empty;
                foreach (string line in allInteractions)
                {
                    fullLog += "\n" + line;
                }
                saveScript.SaveInteractionLog(fullLog);
            }
            previousLogLine = thisLine;
        }
    }

    /// <summary>
    /// Copies both note fields into freeformNoteLeft and freeformNoteRight, then calls SaveState.
    /// </summary>
    public void TypeInFreeformNote()
    {
        if (saveScript == null)
        {
            FindScripts();
        }
        freeformNoteLeft = notesLeft.text;
        freeformNoteRight = notesRight.text;
        saveScript.SaveState();
    }

    /// <summary>
    /// Moves back two pages because each draw fills a pair. When neither the to-do list nor the log
    /// is open, it acts on the done list. Redrawing before SetFlipsOnOff refreshes
    /// thereAreMoreTasks for the new position.
    /// </summary>
    public void LeftFlip()
    {
        if (currentTasksOpen)
        {
            currentCurrentTaskPage -= 2;
            WriteCurrentTaskLog();
        }
        else if (logOpen)
        {
            currentLogPage -= 2;
            WriteLog();
        }
        else
        {
            currentDoneTaskPage -= 2;
            WriteDoneTaskLog();
        }
        SetFlipsOnOff();
        pageFlipAnimator.Play("pageflip_reverse");
        audioManager.PlaySFX("paper");
    }

    /// <summary>
    /// Mirror of LeftFlip: from page 1, the to-do list moves to page 3 and shows pages 3 and 4.
    /// </summary>
    public void RightFlip()
    {
        if (currentTasksOpen)
        {
            currentCurrentTaskPage += 2;
            WriteCurrentTaskLog();
        }
        else if (logOpen)
        {
            currentLogPage += 2;
            WriteLog();
        }
        else
        {
            currentDoneTaskPage += 2;
            WriteDoneTaskLog();
        }
        SetFlipsOnOff();
        pageFlipAnimator.Play("pageflip");
        audioManager.PlaySFX("paper");
    }

    /// <summary>
    /// The left button shows whenever the open list is past page 1. The right button follows
    /// thereAreMoreTasks from the latest write, so it matches the open list only after that list
    /// has been redrawn.
    /// </summary>
    private void SetFlipsOnOff()
    {
        if (currentTasksOpen)
        {
            if (currentCurrentTaskPage == 1)
            {
                leftFlipButton.SetActive(false);
            }
            else
            {
                leftFlipButton.SetActive(true);
            }
            rightFlipButton.SetActive(thereAreMoreTasks);
        }
        else if (doneTasksOpen)
        {
            if (currentDoneTaskPage == 1)
            {
                leftFlipButton.SetActive(false);
            }
            else
            {
                leftFlipButton.SetActive(true);
            }
            rightFlipButton.SetActive(thereAreMoreTasks);
        }
        else if (logOpen)
        {
            if (currentLogPage == 1)
            {
                leftFlipButton.SetActive(false);
            }
            else
            {
                leftFlipButton.SetActive(true);
            }
            rightFlipButton.SetActive(thereAreMoreTasks);
        }
        else
        {
            leftFlipButton.SetActive(false);
            rightFlipButton.SetActive(false);
        }
    }
}

// The game manager prefab's journal: the journal button (and its key) and the alert that a task came, the
// journal with its bookmarks, pages, flip buttons and notes, and the panel a book is read in.
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public static partial class GameManager
    {
        static partial void BuildJournal(GameObject gm, GameObject gui)
        {
            GUIScript g = gm.GetComponent<GUIScript>();
            JournalManager j = gm.GetComponent<JournalManager>();
            SettingsScript settings = gm.GetComponent<SettingsScript>();
            if (settings.keyMouseJournalKey == KeyCode.None) settings.keyMouseJournalKey = KeyCode.J;

            // The journal button, and the alert that slides in when a task comes (until the journal is opened).
            Button button = Btn(g.ingameGUI.transform, "JournalButton", g, "OpenLog");
            button.gameObject.Add<TasklogButtonFinder>();
            g.tasklogButtonAnimator = j.newQuestLog = button.gameObject.Add<Animator>();
            GameObject alert = Obj("TaskAlert", g.ingameGUI.transform);
            alert.Add<TaskAlertFinder>();
            j.taskAlert = alert.Add<Animator>();
            AnimatorShows.Add(j.taskAlert, "taskalert", Label(alert.transform, "TaskAlertText", "New task in the journal").gameObject);

            // The journal: a bookmark for each section, two pages, the buttons that flip them.
            Transform log = Closed(gui.transform, "Journal", out g.logMenu);
            g.tasksTitle = Label(log, "JournalTitle", "Journal");
            j.questLogText = Label(log, "PageTitle");
            g.currentTasksLable = Label(Bookmark(log, "ToDoTab", j, "ToDo", out j.bookmark01BackAnim, out j.bookmark01FrontAnim), "ToDoLabel", "To Do");
            g.completedTasksLable = Label(Bookmark(log, "DoneTab", j, "Done", out j.bookmark02BackAnim, out j.bookmark02FrontAnim), "DoneLabel", "Done");
            Bookmark(log, "HintsTab", j, "Hints", out j.bookmark03BackAnim, out j.bookmark03FrontAnim);
            Bookmark(log, "NotesTab", j, "Notes", out j.bookmark04BackAnim, out j.bookmark04FrontAnim);
            Bookmark(log, "AnalysisTab", j, "Quiz", out j.bookmark05BackAnim, out j.bookmark05FrontAnim);
            // The interaction log shares the hints bookmark's animations.
            Btn(log, "LogTab", j, "Log");
            // The pages follow the font size setting (OpenLog sets it).
            j.taskLogLeft = Value(log, "LeftPage");
            j.taskLogRight = Value(log, "RightPage");
            j.notesLeft = Note(log, "NotesLeft", j);
            j.notesRight = Note(log, "NotesRight", j);
            Closed(log, "AnalysisPage", out j.quizPage);
            j.mandatoryHelp = Label(log, "MandatoryHelp", j.mandatoryMarker.Trim() + " must be done to go on").gameObject;
            j.mandatoryHelp.SetActive(false);
            j.pageFlipAnimator = Obj("PageFlip", log).Add<Animator>();
            j.leftFlipButton = Btn(log, "PreviousPage", j, "LeftFlip").gameObject;
            j.rightFlipButton = Btn(log, "NextPage", j, "RightFlip").gameObject;
            j.leftFlipButton.SetActive(false);
            j.rightFlipButton.SetActive(false);
            Btn(log, "CloseJournal", g, "OpenLog");

            // A book lies open on its two pages (a picture may take a page's place).
            Transform book = Closed(gui.transform, "Book", out g.bookReadPanel);
            g.leftBookText = Label(book, "BookLeftPage");
            g.rightBookText = Label(book, "BookRightPage");
            g.leftBookImage = Obj("BookLeftImage", book).Add<Image>();
            g.rightBookImage = Obj("BookRightImage", book).Add<Image>();
            Btn(book, "CloseBook", g, "CloseAll");
        }

        static Transform Bookmark(Transform log, string name, JournalManager j, string method, out Animator back, out Animator front)
        {
            Button b = Btn(log, name, j, method);
            front = b.gameObject.Add<Animator>();
            back = Obj(name + "Back", log).Add<Animator>();
            return b.transform;
        }

        static InputField Note(Transform log, string name, JournalManager j)
        {
            InputField f = Obj(name, log).Add<InputField>();
            f.onEndEdit.AddPersistentListener(j, "TypeInFreeformNote");
            f.gameObject.SetActive(false);
            return f;
        }
    }
}

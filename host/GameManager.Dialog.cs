// The game manager prefab's dialog part: DialogScript's new dialogue UI (the two speakers' boxes, names and
// bubbles, the NPC face camera, the topic list with its button template, the "I should go" and leave
// buttons), the bubble and border prefabs that the old UI, the hints and the shouts instantiate, and the
// puzzle on the journal's quiz page.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public static partial class GameManager
    {
        static partial void BuildDialog(GameObject gm, GameObject gui)
        {
            DialogScript d = gm.GetComponent<DialogScript>();
            d.useNewUI = true;
            d.GUI = gui;
            d.dialogProtTextFadeInTime = 0.3f;
            d.dialogOppTextFadeInTime = 2f;
            d.dialogOptionFadeInTime = 1f;
            d.waitBetweenButtons = 0.1f;

            Transform ui = (d.newDialogueUI = Obj("DialogueUI", gui.transform)).transform;
            d.newDialogueUI.Add<Animator>();
            d.newDialogueDialogueBoxOpp = Obj("OpponentBox", ui);
            d.newDialogueDialogueBoxOpp.Add<Image>();
            d.newOpponentFrame = Obj("OpponentFrame", d.newDialogueDialogueBoxOpp.transform).Add<Image>();
            d.newOpponentCorners = new Image[4];
            for (int i = 0; i < 4; i++) d.newOpponentCorners[i] = Obj("Corner" + (i + 1), d.newOpponentFrame.transform).Add<Image>();
            d.opponentName = Label(d.newDialogueDialogueBoxOpp.transform, "OpponentName");
            d.newDialogueDialogueBoxProt = Obj("ProtagonistBox", ui);
            d.newDialogueDialogueBoxProt.Add<Image>();
            d.protagonistName = Label(d.newDialogueDialogueBoxProt.transform, "ProtagonistName");
            // Each speaker's bubble holds its line.
            d.opponentBubbleGameObject = Obj("OpponentBubble", d.newDialogueDialogueBoxOpp.transform);
            d.opponentBubbleGameObject.Add<DialogSpeechBubble>();
            d.opponentBubble = Label(d.opponentBubbleGameObject.transform, "OpponentLine");
            d.protagonistBubbleGameObject = Obj("ProtagonistBubble", d.newDialogueDialogueBoxProt.transform);
            d.protagonistBubbleGameObject.Add<DialogSpeechBubble>();
            d.protagonistBubble = Label(d.protagonistBubbleGameObject.transform, "ProtagonistLine");
            // The face camera: EnterDialog puts it before the person's face and back under the GUI.
            GameObject faceCam = Obj("NPCFaceCam", gui.transform);
            d.NPCFaceCam = faceCam.Add<Camera>();
            d.NPCFaceCam.fieldOfView = 30;

            // The topic list, where the topic buttons are put (the first one while the greeting is
            // read), and the lower backdrop, shown once the topics can be chosen.
            d.lowerNewUIPart = Obj("Topics", ui).Add<Image>();
            d.newDialogueUILower = Obj("DialogueUILower", ui);
            d.newDialogueUILower.Add<Animator>();
            d.newDialogueUILower.Add<Image>();
            d.newDialogueUILower.SetActive(false);
            d.newTopicButton = TopicButton(ui, "TopicButton", d);
            d.newTopicButton.Add<DialogChoice>();
            // The old UI's template, still switched off by Start.
            d.topicButton = TopicButton(gui.transform, "OldTopicButton", d);
            d.topicButton.Add<Animator>();

            d.newIShoudGoButton = Btn(ui, "IShouldGo", d, "WalkAway").gameObject;
            Label(d.newIShoudGoButton.transform, "IShouldGoText", "I should go.");
            d.newLeaveDialogueButton = Btn(ui, "LeaveDialogue", d, "LeaveDialogue").gameObject;
            Label(d.newLeaveDialogueButton.transform, "LeaveDialogueText", "Leave");
            d.newLeaveDialogueButton.SetActive(false);

            // Prefabs: a line's bubble (old UI, hints), the border round a bubble (with its tail) and
            // the border round the options (old UI).
            d.speechBubble = Engine.BuildPrefab(() =>
            {
                GameObject b = Obj("SpeechBubble");
                b.Add<DialogSpeechBubble>();
                Label(Obj("Bubble", b.transform).Add<Image>().transform, "BubbleText");
                return b;
            });
            d.bubbleBorder = Engine.BuildPrefab(() =>
            {
                GameObject b = Obj("BubbleBorder");
                b.Add<Image>();
                b.Add<BorderScript>();
                Obj("Tail", b.transform).Add<TailFinder>();
                return b;
            });
            d.optionsBorder = Engine.BuildPrefab(() =>
            {
                GameObject b = Obj("OptionsBorder");
                b.Add<Image>();
                b.Add<BorderScript>();
                return b;
            });

            // A fact that opens a topic makes the new-topic sign flash (KnownFacts.setFact).
            gm.GetComponent<KnownFacts>().factsThatUnlockDialogueOptions = new List<string> { "ROS" };

            BuildPuzzle(gm);
        }

        /// <summary>A topic button template: clicking it chooses its own topic.</summary>
        static GameObject TopicButton(Transform parent, string name, DialogScript d)
        {
            Button b = Btn(parent, name, null, null);
            b.Wire(d, "ChooseTopic", b.gameObject);
            PointerHover hover = b.gameObject.Add<PointerHover>();
            hover.target = b.gameObject.Add<HoverDialogText>(); hover.method = "HoverText";
            Label(b.transform, "TopicText");
            b.gameObject.SetActive(false);
            return b.gameObject;
        }

        /// <summary>
        /// The puzzle (PuzzleScript) on the journal's quiz page: the sentence, three answer buttons and
        /// the restart button. The first puzzle is the stolen money box's, which the seventh clue opens; the
        /// second is the garden club's verse, which the POE task starts.
        /// </summary>
        static void BuildPuzzle(GameObject gm)
        {
            PuzzleScript p = gm.GetComponent<PuzzleScript>();
            JournalManager j = gm.GetComponent<JournalManager>();
            Transform page = (p.puzzleObject = Obj("Puzzle", j.quizPage.transform)).transform;
            p.puzzleObject.Add<Animator>();
            p.puzzleText = Label(page, "PuzzleText");
            p.allAnswerButtonsPC = new Button[3];
            for (int i = 0; i < 3; i++)
            {
                Button b = Btn(page, "Answer" + (i + 1), null, null);
                b.Wire(p, "PressedAnswer", b.gameObject);
                Label(b.transform, "AnswerText" + (i + 1));
                p.allAnswerButtonsPC[i] = b;
            }
            p.allAnswerButtonsMobile = new Button[0];
            p.restart = Btn(page, "RestartPuzzle", p, "InitiatePuzzle").gameObject;
            Label(p.restart.transform, "RestartPuzzleText", "Try again");

            // The first puzzle: what the seven clues of the CLU task tell about the stolen money box.
            p.firstPuzzleTexts = new[] { "Tobin's money box was taken", "by someone in", "who carried it", "and on the way dropped" };
            p.firstPuzzleAnswers = new[]
            {
                "at breakfast", "late at night", "by the goose",
                "muddy sea boots", "a green cloak", "striped pyjamas",
                "into the police station", "home to the garden", "down to a boat in the harbor",
                "the bread roll", "the lid of the box", "a bag of bird feed",
            };
            p.firstCorrectAnswers = new[] { 2, 1, 3, 2 };
            p.secondPuzzleTexts = new[] { "Where the roses climb the wall,", "and the watering can goes", "the garden club will", "from the first seed to the" };
            p.secondPuzzleAnswers = new[]
            {
                "the goose is angry", "the bees are humming", "the bread is rising",
                "nowhere at all", "drip and drop", "out of the door",
                "grow together", "chase the goose", "sell the roses",
                "last loaf", "last bloom", "last coin",
            };
            p.secondCorrectAnswers = new[] { 2, 2, 1, 2 };
            // Solving the verse finishes the POE task (a fact "POE!"); it starts no other task. The first
            // puzzle sets nothing: its task, CLU, is done when the seventh clue opens it (JournalManager.Evidence).
            p.setsFactTrue = new[] { "", "" };
            p.setsFactTrueAlt = new[] { "", "POE!" };
        }
    }
}

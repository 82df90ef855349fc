using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>The journal (tasks, log, pages), the facts that change the world, and books.</summary>
    public class JournalTests
    {
        static readonly string[] NewGame = { "wait 1", "click NewGame", "wait 12", "key Space", "wait 1" };

        /// <summary>How many entries a journal page shows (each starts with "- ").</summary>
        static int Entries(string look, string page)
        {
            Match m = Regex.Match(look, "text " + page + ": (.*)");
            return m.Success ? Regex.Matches(m.Groups[1].Value, @"(^|/ +)- ").Count : 0;
        }

        [Fact]
        public void ATaskTriggerSetsATaskWithAnAlertAndGreetingTheFamilyFinishesIt()
        {
            using Play play = new Play();
            string output = EventTests.Run(play, "click TaskTrigger 2 8", "wait 8", "look", "key J", "wait 1", "look", "key J",
                "click FamilyEvent 3 1", "wait 6", "key J", "wait 1", "look", "click DoneTab", "wait 1", "look");
            string[] looks = output.Split("> look");
            Assert.Contains("text TaskAlertText: New task in the journal", looks[1]);
            Assert.Contains("Say good morning to Mum and Dad (they are in the living room)", looks[2]);
            // Opening the journal puts the alert away.
            Assert.DoesNotContain("TaskAlertText", looks[2]);
            Assert.DoesNotContain("Say good morning", looks[3]);
            Assert.Contains("text LeftPage: ✓ Say good morning to Mum and Dad (they are in the living room)", looks[4]);
            // The finished task is sent with the number of tasks done so far.
            Assert.Contains("[analytics] task_done HEL=1\n", output);
            Assert.DoesNotContain("exception", play.Log);
        }

        /// <summary>Talks to the neighbour in the bedroom: the first topic ("Who are you?") tells her name and fact ROS.</summary>
        static readonly string[] AskEdda =
            { "click npc_001", "wait 5", "key Alpha1", "wait 3", "click IShouldGo", "wait 8", "click LeaveDialogue", "wait 1" };

        /// <summary>Out to the kitchen and back into the bedroom (by its door).</summary>
        static readonly string[] OutAndBack =
            { "click Exit-home-kitchen", "wait 10", "key Space", "wait 1", "click Exit-home-bedroom", "wait 3", "key Space", "wait 1" };

        [Fact]
        public void AFactLearntInADialogPutsARoseOnTheSillWhenTheBedroomLoadsAgain()
        {
            using Play play = new Play();
            string[] parts = play.Run(NewGame.Concat(new[] { "hover RoseInAGlass" }).Concat(AskEdda).Concat(new[] { "hover RoseInAGlass" })
                .Concat(OutAndBack).Concat(new[] { "hover RoseInAGlass", "look" }).ToArray()).Split("> hover RoseInAGlass");
            Assert.Contains("! no active object named RoseInAGlass", parts[1]);
            Assert.Contains("! no active object named RoseInAGlass", parts[2]);
            Assert.Contains("text HoverText: Rose in a glass", parts[3]);
        }

        // KnownFacts.setFact(..., false) removed the 3-letter code, while npc, key and com facts are kept in
        // full: the neighbour's name fact stayed known (and saved) after the game had forgotten her name.
        [Fact]
        public void ANameTheGameForgotIsNoLongerAKnownFact()
        {
            using Play play = new Play();
            string look = Play.LastLook(play.Run(NewGame.Concat(AskEdda).Concat(OutAndBack).Concat(new[] { "click npc_001", "wait 9", "look",
                "click IShouldGo", "wait 8", "click LeaveDialogue", "wait 1", "click Exit-home-kitchen", "wait 12" }).ToArray()));
            // Back in the bedroom she is "Neighbour with a watering can" again, so her name fact goes (the save
            // on leaving the bedroom keeps the rest).
            Assert.Contains("text OpponentName: Neighbour with a watering can", look);
            string facts = File.ReadAllText(Path.Combine(play.Data, "Saves/kf.txt"));
            Assert.DoesNotContain("npc_001", facts);
            Assert.Contains("ROS", facts);
        }

        [Fact]
        public void TheLogFlipsForwardToItsThirdPageAndBack()
        {
            using Play play = new Play();
            // Each look at the photo notes another detail in the log: nine lines, four to a page at font size 30.
            string[] looks = EventTests.Run(play, Enumerable.Repeat("click FamilyPhoto", 9).Concat(new[] {
                "key J", "click LogTab", "wait 1", "look", "click NextPage", "look", "click PreviousPage", "look" }).ToArray()).Split("> look");
            Assert.Equal(4, Entries(looks[1], "LeftPage"));
            Assert.Equal(4, Entries(looks[1], "RightPage"));
            Assert.Contains("button NextPage", looks[1]);
            Assert.DoesNotContain("button PreviousPage", looks[1]);
            Assert.Equal(1, Entries(looks[2], "LeftPage"));
            Assert.Equal(0, Entries(looks[2], "RightPage"));
            Assert.Contains("button PreviousPage", looks[2]);
            Assert.DoesNotContain("button NextPage", looks[2]);
            Assert.Equal(4, Entries(looks[3], "LeftPage"));
            Assert.Equal(4, Entries(looks[3], "RightPage"));
        }

        static readonly string[] FontSize20 = { "key Escape", "click PauseSettings", "click General", "slide fontSlider 20", "click CloseSettings" };

        // JournalManager.WriteCurrentTaskLog (and WriteDoneTaskLog) took n+1 tasks on the left page and let
        // the right page of one spread overlap the left page of the next, so a task showed twice.
        [Fact]
        public void ATaskPageHoldsAsManyTasksAsTheFontSizeAllows()
        {
            using Play play = new Play();
            string look = Play.LastLook(play.Run(NewGame.Concat(FontSize20).Concat(new[] { "key J", "wait 1", "look" }).ToArray()));
            // Two tasks to a page at font size 20.
            Assert.Equal(2, Entries(look, "LeftPage"));
            Assert.Contains("text RightPage: - Tidy up the bedroom (0/5)", look);
        }

        [Fact]
        public void TheWrappersCountTowardTidyingAndTheFeedGoesToTheGoose()
        {
            using Play play = new Play();
            string[] open = { "key J", "wait 1", "look", "key J" };
            // Two wrappers, then in the kitchen the feed and the litter; saved there.
            play.Run(Play.Commands(InventoryTests.Start, InventoryTests.Take("Wrapper1", "Wrapper2"), InventoryTests.Go("home-kitchen"),
                new[] { "click Cupboard", "wait 12", "click Container/Bird feed", "click CloseUIBG" }, InventoryTests.Take("KitchenLitter"), SaveTests.SaveFromPause));
            string[] looks = Play.Looks(play.Run(Play.Commands(SaveTests.Continue, open,
                InventoryTests.Go("home-bedroom"), InventoryTests.Take("Wrapper3", "Wrapper4", "Wrapper5"), open,
                InventoryTests.Go("home-kitchen"), InventoryTests.Go("home-livingroom"), InventoryTests.Go("home-garden"),
                InventoryTests.Take("Goose"), new[] { "key J", "click DoneTab", "wait 1", "look" })));
            Assert.Contains("Tidy up the bedroom (2/5)", looks[0]);
            Assert.DoesNotContain("Tidy up the bedroom", looks[1]);
            Assert.Contains("text LeftPage: ✓ Tidy up the bedroom (5/5) /  ✓ Feed the goose in the garden (the feed is in the kitchen cupboard)", looks[2]);
            Assert.DoesNotContain("exception", play.Log);
        }

        [Fact]
        public void TheLetterLeadsFromTaskToTaskAndIsPosted()
        {
            using Play play = new Play();
            // Her fourth topic: first the request, later (once the letter is posted) the news.
            string[] askEdda = { "click npc_001", "wait 9", "key Alpha4", "wait 3", "click IShouldGo", "wait 8", "click LeaveDialogue", "wait 1" };
            string[] journal = { "key J", "wait 1", "look", "key J" };
            string output = play.Run(Play.Commands(InventoryTests.Start, askEdda, journal, InventoryTests.Go("home-kitchen"), InventoryTests.Take("Letter"), journal,
                InventoryTests.Go("home-livingroom"), InventoryTests.Go("home-garden"), InventoryTests.Go("business-street"), InventoryTests.Take("PostBoxForTheLetter"), new[] { "key I", "wait 1", "look", "key I" }, journal,
                InventoryTests.Go("home-garden"), InventoryTests.Go("home-livingroom"), InventoryTests.Go("home-kitchen"), InventoryTests.Go("home-bedroom"),
                askEdda, new[] { "key J", "click DoneTab", "wait 1", "look", "key J" }, FontSize20, new[] { "key J", "click DoneTab", "wait 1", "look" }));
            string[] looks = Play.Looks(output);
            Assert.Contains("- Fetch Edda's letter (she left it on the kitchen table)", looks[0]);
            Assert.Contains("- Post Edda's letter (the post box is on Business Street)", looks[1]);
            // The letter has left the backpack, and the next task came with the alert.
            Assert.DoesNotContain("Edda's letter", looks[2]);
            Assert.Contains("text TaskAlertText: New task in the journal", looks[2]);
            Assert.Contains("- Tell Edda that her letter is on its way", looks[3]);
            Assert.Contains("✓ Fetch Edda's letter (she left it on the kitchen table) /  ✓ Post Edda's letter (the post box is on Business Street) /  "
                + "✓ Tell Edda that her letter is on its way", looks[4]);
            // Each step reports the task that was done.
            Assert.Contains("task_done LE1=1\n", output);
            Assert.Contains("task_done LE2=2\n", output);
            Assert.Contains("task_done LE3=3\n", output);
            // Two done tasks to a page at font size 20: the third goes on the right page, once.
            Assert.Contains("text LeftPage: ✓ Fetch Edda's letter (she left it on the kitchen table) /  ✓ Post Edda's letter (the post box is on Business Street)\n", looks[5]);
            Assert.Contains("text RightPage: ✓ Tell Edda that her letter is on its way", looks[5]);

            // Holding the letter already, Edda's request starts the post at once.
            using Play holding = new Play();
            string look = Play.LastLook(holding.Run(Play.Commands(InventoryTests.Start, InventoryTests.Go("home-kitchen"), InventoryTests.Take("Letter"),
                InventoryTests.Go("home-bedroom"), askEdda, journal)));
            Assert.Contains("- Post Edda's letter (the post box is on Business Street)", look);
            Assert.DoesNotContain("Fetch Edda's letter", look);
        }

        [Fact]
        public void ABookOpensOnBothPagesOrOnTheLeftOnly()
        {
            using Play play = new Play();
            string[] looks = EventTests.Run(play, "click Cookbook", "look", "key Escape", "click Leaflet", "look", "key Escape", "look")
                .Split("> look");
            Assert.Contains("text BookLeftPage: Morning Bread /  / Flour, water, salt and a spoon of honey.", looks[1]);
            Assert.Contains("text BookRightPage: Notes /  / The goose will not stop honking until it has been fed.", looks[1]);
            Assert.Contains("text BookLeftPage: Welcome to the Guest Harbor!", looks[2]);
            Assert.DoesNotContain("BookRightPage", looks[2]);
            Assert.DoesNotContain("BookLeftPage", looks[3]);
        }
    }
}

using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The phone booth in the kitchen (npc_003), whose person gives a hint for each current task
    /// (Localization/questhints_en); the garden club's verse, the puzzle that Edda Brin's task POE starts; and the
    /// constable's task CLU, whose seventh clue opens the first puzzle.
    /// </summary>
    public class HintPuzzleTests
    {
        static readonly string[] StartVerse = { "click npc_001", "wait 5", "key Alpha3", "wait 2" };

        [Fact]
        public void ThePhoneBoothGivesTheHintsForTheCurrentTasksInTurn()
        {
            using Play play = new Play();
            string[] looks = Play.Looks(play.Run(Play.Commands(Play.NewGame, new[] { "click Exit-home-kitchen", "wait 12", "key Space", "wait 2",
                "click npc_003", "wait 4", "look", "wait 5", "look", "wait 5", "look", "wait 5", "look", "wait 5", "look", "wait 5", "look",
                "key J", "click HintsTab", "wait 1", "look" })));
            Assert.Contains("text BubbleText: Ring, ring... Investigator speaking. Stuck? Let me look at your task list.", looks[0]);
            // The new game's tasks: breakfast, the goose and the tidy bedroom; not the verse, which is no task yet.
            Assert.Contains("text BubbleText: Breakfast first: the kitchen is next to your bedroom, and there is bread in it.", looks[1]);
            Assert.Contains("text BubbleText: The goose wants feed, and the feed is kept in the kitchen cupboard.", looks[2]);
            Assert.Contains("text BubbleText: The litter in your bedroom will not pick itself up.", looks[3]);
            Assert.Contains("text BubbleText: That is all for now. Call again if you get stuck!", looks[4]);
            Assert.DoesNotContain("BubbleText", looks[5]);
            Assert.Contains("text LeftPage: - Breakfast first: the kitchen is next to your bedroom, and there is bread in it. /  - The goose wants feed, "
                + "and the feed is kept in the kitchen cupboard. /  - The litter in your bedroom will not pick itself up.", looks[6]);
            Assert.DoesNotContain("exception", play.Log);
        }

        [Fact]
        public void TheVerseStartsFromTheDialogAndClosesWithTheJournal()
        {
            using Play play = new Play();
            string[] looks = Play.Looks(play.Run(Play.Commands(Play.NewGame, StartVerse, new[] { "look", "click CloseJournal", "wait 1", "look",
                "key J", "click AnalysisTab", "wait 1", "look" })));
            // $POE? gave the task, which opens the journal on the verse; the talk is over.
            Assert.Contains("text PageTitle: Analysis", looks[0]);
            Assert.Contains("text PuzzleText: Where the roses climb the wall,...", looks[0]);
            Assert.Contains("text AnswerText2: the bees are humming", looks[0]);
            Assert.DoesNotContain("PuzzleText", looks[1]);
            Assert.DoesNotContain("OpponentLine", looks[1]);
            Assert.DoesNotContain("LeaveDialogue", looks[1]);
            // Back on the page, the verse waits where it was.
            Assert.Contains("text PuzzleText: Where the roses climb the wall,...", looks[2]);
            Assert.Contains("button Answer1", looks[2]);
            Assert.DoesNotContain("exception", play.Log);
        }

        [Fact]
        public void AWrongVerseIsTriedAgainAndTheRightOneFinishesTheTask()
        {
            using Play play = new Play();
            string[] looks = Play.Looks(play.Run(Play.Commands(Play.NewGame, StartVerse, new[] {
                "click Answer1", "click Answer1", "click Answer1", "click Answer1", "wait 1", "look", "click RestartPuzzle", "look",
                "click Answer2", "click Answer2", "click Answer1", "click Answer2", "wait 1", "look", "click DoneTab", "wait 1", "look" })));
            Assert.Contains("text PuzzleText: Where the roses climb the wall, the goose is angry and the watering can goes nowhere at all the garden club "
                + "will grow together from the first seed to the last loaf. /  / Hm... I think I can do better than this.", looks[0]);
            Assert.DoesNotContain("button Answer1", looks[0]);
            Assert.Contains("button RestartPuzzle", looks[0]);
            Assert.Contains("text PuzzleText: Where the roses climb the wall,...", looks[1]);
            Assert.Contains("text PuzzleText: Where the roses climb the wall, the bees are humming and the watering can goes drip and drop the garden club "
                + "will grow together from the first seed to the last bloom. /  / Not too bad. This might be good enough to grant me entry.", looks[2]);
            Assert.DoesNotContain("button RestartPuzzle", looks[2]);
            Assert.Contains("✓ Finish the garden club verse", looks[3]);
        }

        [Fact]
        public void SevenCluesCountedAcrossASaveOpenTheFirstPuzzle()
        {
            using Play play = new Play();
            // The constable in the police station comes up to talk and gives the task; two clues on Business Street, then a save there.
            play.Run(Play.Commands(Play.NewGame, InventoryTests.Go("home-kitchen"), InventoryTests.Go("home-livingroom"),
                InventoryTests.Go("home-garden"), InventoryTests.Go("business-street"), InventoryTests.Go("business-policestation"),
                new[] { "wait 8", "key Alpha3", "wait 4", "click IShouldGo", "wait 8", "click LeaveDialogue", "wait 1" },
                InventoryTests.Go("business-street"), InventoryTests.Take("StallSign", "Lantern"), SaveTests.SaveFromPause));
            // The lantern again, which no longer counts, and the rest of the clues.
            string[] looks = Play.Looks(play.Run(Play.Commands(SaveTests.Continue,
                InventoryTests.Take("Lantern", "Bootprint", "BrassLid"), new[] { "key J", "wait 1", "look", "key J" }, InventoryTests.Go("harbor-street"),
                InventoryTests.Take("BootNail", "ScrapeMarks", "CutRope"), new[] { "look", "click Answer1", "click Answer1", "click Answer1", "click Answer1",
                "wait 1", "look", "click RestartPuzzle", "click Answer2", "click Answer1", "click Answer3", "click Answer2", "wait 1", "look",
                "click CloseJournal", "click CutRope", "wait 12", "key J", "click DoneTab", "wait 1", "look" })));
            Assert.Contains("- Find seven clues to the stolen money box (on Business Street and Harbor Street) (4/7) *", looks[0]);
            Assert.Contains("text MandatoryHelp", looks[0]);
            Assert.Contains("text PuzzleText: Tobin's money box was taken...", looks[1]);
            Assert.Contains("No... It feels like I missed something...", looks[2]);
            Assert.Contains("text RestartPuzzleText: Try again", looks[2]);
            Assert.Contains("text PuzzleText: Tobin's money box was taken late at night by someone in muddy sea boots who carried it down to a boat "
                + "in the harbor and on the way dropped the lid of the box. /  / I think this should be correct!", looks[3]);
            // The last clue, looked at again, counts no more.
            Assert.Contains("✓ Find seven clues to the stolen money box (on Business Street and Harbor Street) (7/7)", looks[4]);
            Assert.DoesNotContain("exception", play.Log);
        }
    }
}

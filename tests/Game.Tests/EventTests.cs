using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>Scenes that play out when the player comes near: the family's talk and the brother's shouts in the living room, and the player's remarks.</summary>
    public class EventTests
    {
        /// <summary>A new game, then through the kitchen into the living room (by the kitchen door, at -8, 10).</summary>
        internal static readonly string[] ToLivingRoom =
        {
            "wait 1", "click NewGame", "wait 12", "key Space", "wait 1",
            "click Exit-home-kitchen", "wait 10", "key Space", "wait 1",
            "click Exit-home-livingroom", "wait 12", "key Space", "wait 1",
        };

        internal static string Run(Play play, params string[] commands) => play.Run(ToLivingRoom.Concat(commands).ToArray());

        [Fact]
        public void TheFamilyTalksInBubblesOneAfterAnotherAndThePlayerReacts()
        {
            using Play play = new Play();
            string[] looks = Run(play, "click FamilyEvent 3 1", "wait 11", "look", "wait 5", "look", "key J", "click LogTab", "wait 1", "look")
                .Split("> look");
            Assert.Contains("text BubbleText: Good morning, love. Did you sleep at all?", looks[1]);
            Assert.Contains("audio npc_010: last effect", looks[1]);
            Assert.Contains("text InspectText: Mum and Dad are already up and chatting in here.", looks[1]);
            Assert.Contains("text PorchDoorOpen: The porch door stands open.", looks[1]);
            Assert.Contains("text BubbleText: Hardly. That goose was honking half the night.", looks[2]);
            Assert.Contains("audio npc_011: last effect", looks[2]);
            Assert.DoesNotContain("Good morning, love", looks[2]);
            // The reaction goes into the journal's log.
            Assert.Contains("text LeftPage: - Mum and Dad are already up and chatting in here.", looks[3]);
            Assert.DoesNotContain("exception", play.Log);
        }

        [Fact]
        public void LeavingTheFamilyShutsTheDoorAndComingBackOpensItWithoutTheTalkAgain()
        {
            using Play play = new Play();
            string[] looks = Run(play, "click FamilyEvent 3 1", "wait 11", "look", "wait 20", "click Ground 0 -2", "wait 6", "look",
                "click FamilyEvent 3 1", "wait 6", "look").Split("> look");
            Assert.Contains("text PorchDoorOpen:", looks[1]);
            Assert.DoesNotContain("PorchDoorOpen", looks[2]);
            // Back with them: the door opens again; their talk and the reaction were had once.
            Assert.Contains("text PorchDoorOpen:", looks[3]);
            Assert.DoesNotContain("BubbleText", looks[3]);
            Assert.DoesNotContain("InspectText", looks[3]);
        }

        [Fact]
        public void TheBrotherShoutsOnceAndHisTrainLiesOnTheRugFromThenOn()
        {
            using Play play = new Play();
            string[] looks = Run(play, "hover ToyTrain", "click BrotherEvent", "wait 9", "look", "wait 5", "look", "wait 5",
                "hover ToyTrain", "look", "click Ground -2 -9", "wait 4", "click BrotherEvent", "wait 4", "look").Split("> look");
            Assert.Contains("! no active object named ToyTrain", looks[0]);
            Assert.Contains("text BubbleText: Choo choo! The morning train is leaving!", looks[1]);
            // His sister in the same event shouts too, her own line only.
            Assert.Contains("text BubbleText: Wait for me, I want to be the driver!", looks[1]);
            Assert.Contains("text BubbleText: All aboard for the rug station!", looks[2]);
            Assert.Contains("text HoverText: Toy train", looks[3]);
            Assert.DoesNotContain("BubbleText", looks[3]);
            // Shown once: walking in again, he says no more.
            Assert.DoesNotContain("BubbleText", looks[4]);
        }

        [Fact]
        public void WalkingAwayFromTheBrotherEndsHisShouts()
        {
            using Play play = new Play();
            string[] looks = Run(play, "click BrotherEvent", "wait 8", "look", "click Ground -2 -9", "wait 6", "look").Split("> look");
            Assert.Contains("text BubbleText: Choo choo! The morning train is leaving!", looks[1]);
            Assert.DoesNotContain("BubbleText", looks[2]);
        }

        [Fact]
        public void ARemarkWaitsForItsTaskOrFactAndTheGooseStopsThePlayerWhileTheCameraLooksAtIt()
        {
            using Play play = new Play();
            string[] looks = Play.Looks(play.Run(Play.Commands(Play.NewGame, InventoryTests.Go("home-kitchen"),
                new[] { "click npc_004", "wait 8", "click 1:  Where are you going?", "wait 8", "click LeaveDialogue", "wait 3" },
                InventoryTests.Go("home-livingroom"), InventoryTests.Go("home-garden"),
                new[] { "click Ground -6 6", "wait 2", "look", "click Ground 0 0", "wait 4", "look", "wait 6", "look", "click Ground 0 0", "wait 2", "look" },
                InventoryTests.Go("business-street"), InventoryTests.Go("harbor-street"), new[] { "look" })));
            string player(string look) => Regex.Match(look, @"player: \(.*?\)").Value;
            float cameraZ(string look) => float.Parse(Regex.Match(look, @"camera: \(.*, (.*?)\)").Groups[1].Value, CultureInfo.InvariantCulture);
            // The GOO task is current from a new game: by the goose the player wonders, and stands still
            // (a click goes unheard) while the camera looks at the goose (from z -6, the goose at 4), then at the player again.
            Assert.Contains("text InspectText: That goose looks hungry. And a bit angry.", looks[0]);
            Assert.Contains("last effect hm2", looks[0]);
            Assert.Equal(player(looks[0]), player(looks[1]));
            Assert.InRange(cameraZ(looks[1]), -7f, -5f);
            Assert.Equal(player(looks[0]), player(looks[2]));
            Assert.InRange(cameraZ(looks[2]), -2f, 0f);
            Assert.NotEqual(player(looks[2]), player(looks[3]));
            // Ossian told that he is off to the harbor (fact HAR).
            Assert.Contains("text InspectText: The harbor is much busier than I remembered.", looks[4]);
            Assert.DoesNotContain("exception", play.Log);
        }
    }
}

using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class CompanionTests
    {

        /// <summary>Talks to the person, picks the choice (as its button shows it) and leaves the talk when it ends.</summary>
        static string[] Say(string who, string choice) => new[] { "click " + who, "wait 8", "click " + choice, "wait 8", "click LeaveDialogue", "wait 3" };

        /// <summary>Where the look shows the player or a figure ("player", "figure com_001").</summary>
        static (float x, float z) At(string look, string who)
        {
            Match m = Regex.Match(look, "^" + who + @": \(([-\d.]+), [-\d.]+, ([-\d.]+)\)", RegexOptions.Multiline);
            Assert.True(m.Success, who + " is not in sight");
            return (float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture));
        }

        static float Apart(string look, string a, string b)
        {
            var (ax, az) = At(look, a);
            var (bx, bz) = At(look, b);
            return MathF.Sqrt((ax - bx) * (ax - bx) + (az - bz) * (az - bz));
        }

        [Fact]
        public void TheCatJoinsFollowsToTheNextAreaStaysAndGoesHome()
        {
            using Play play = new Play();
            string output = play.Run(Play.NewGame.Concat(Say("com_001", "1:  Come with me, Pebble.")).Concat(InventoryTests.Go("home-kitchen"))
                .Concat(new[] { "look" }).Concat(Say("com_001", "1:  Stay here for a while.")).Concat(new[] { "click Ground -2 10", "wait 6", "look" })
                .Concat(Say("com_001", "3:  Go home, Pebble.")).Concat(new[] { "wait 3", "look" }).Concat(InventoryTests.Go("home-bedroom")).Concat(new[] { "look" }).ToArray());
            string[] looks = LooksTests.Looks(output);
            Assert.Contains("scene: home-kitchen", looks[0]);
            Assert.InRange(Apart(looks[0], "player", "figure com_001"), 0, 2);
            // Told to stay, the cat sits where it was while the player walks off.
            Assert.Equal(At(looks[0], "figure com_001"), At(looks[1], "figure com_001"));
            Assert.True(Apart(looks[1], "player", "figure com_001") > 5);
            Assert.DoesNotContain("com_001", looks[2]);
            // Sent home, it is at home again and no longer comes along to the next area.
            Assert.Single(Regex.Matches(looks[3], "^figure com_001", RegexOptions.Multiline));
            Assert.Contains("figure com_001: (-2.0, 0.0, 4.0)", looks[3]);
        }

        [Fact]
        public void ASecondCatAskedAlongTakesPebblesPlaceOrPebbleIsKept()
        {
            using Play play = new Play();
            string[] juniper = Say("com_002", "1:  Come with me, Juniper.");
            string output = play.Run(Play.Commands(Play.NewGame, Say("com_001", "1:  Come with me, Pebble."), InventoryTests.Go("home-kitchen"),
                juniper, new[] { "look", "click KeepOldCompanion", "wait 5" }, InventoryTests.Go("home-bedroom"), InventoryTests.Go("home-kitchen"), new[] { "look" },
                juniper, new[] { "click TakeNewCompanion", "wait 8", "look", "click LeaveDialogue", "wait 5", "look" }, InventoryTests.Go("home-bedroom"), new[] { "look" }));
            string[] looks = Play.Looks(output);
            // Asked along while Pebble is, the kitchen cat opens the choice between the two.
            Assert.Contains("image OldCompanion: com_001_port\nimage NewCompanion: com_002_port", looks[0]);
            // Pebble kept: it is still along, and Juniper at home, also after the player has been out and back.
            Assert.DoesNotContain("CompanionSelect", looks[1]);
            Assert.InRange(Apart(looks[1], "player", "figure com_001"), 0, 2);
            Assert.Contains("figure com_002: (-8.0, 0.0, 6.0)", looks[1]);
            // Juniper taken: Pebble says goodbye and goes home; Juniper comes along, to the bedroom too, where Pebble is.
            Assert.Contains("text OpponentLine: Pebble rubs against your legs one last time and pads off home.", looks[2]);
            Assert.DoesNotContain("com_001", looks[3]);
            Assert.InRange(Apart(looks[3], "player", "figure com_002"), 0, 2);
            Assert.Contains("figure com_001: (-2.0, 0.0, 4.0)", looks[4]);
            Assert.InRange(Apart(looks[4], "player", "figure com_002"), 0, 2);
            // And Juniper is along again when the game is continued.
            string look = Play.LastLook(play.Run(Play.Commands(SaveTests.Continue, new[] { "look" })));
            Assert.InRange(Apart(look, "player", "figure com_002"), 0, 2);
        }

        [Fact]
        public void APersonWalksToTheTableAndAfterATalkOffToTheDoor()
        {
            using Play play = new Play();
            string output = play.Run(Play.NewGame.Concat(InventoryTests.Go("home-kitchen"))
                .Concat(new[] { "wait 3", "look" }).Concat(Say("npc_004", "1:  Where are you going?")).Concat(new[] { "wait 5", "look" }).ToArray());
            string[] looks = LooksTests.Looks(output);
            Assert.Contains("figure npc_004: (2.0, 0.0, 4.0)", looks[0]);
            Assert.Contains("figure npc_004: (8.0, 0.0, 11.0)", looks[1]);
            Assert.DoesNotContain("exception", play.Log);
        }
    }
}

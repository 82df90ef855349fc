using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>Walking about the first area: to a clicked spot, through an exit, and up to things to look at or use.</summary>
    public class MovingTests
    {
        static readonly string[] NewGame = { "wait 1", "click NewGame", "wait 12", "key Space" };

        static string Run(Play play, params string[] commands) => play.Run(NewGame.Concat(commands).ToArray());

        static float[] Numbers(string look, string what) =>
            Regex.Match(look, what + @": \((-?[\d.]+), (-?[\d.]+), (-?[\d.]+)\)").Groups.Values.Skip(1)
                .Select(g => float.Parse(g.Value, CultureInfo.InvariantCulture)).ToArray();

        [Fact]
        public void ClickingTheGroundWalksThePlayerThere()
        {
            using Play play = new Play();
            string look = Play.LastLook(Run(play, "wait 1", "click Ground 3 -2", "wait 4", "look"));
            float[] at = Numbers(look, "player");
            Assert.True(Math.Abs(at[0] - 3) < 0.15f && Math.Abs(at[2] + 2) < 0.15f, look);
            Assert.DoesNotContain("exception", play.Log);
        }

        [Fact]
        public void AnExitShowsWhereItGoesAndLeadsToTheNamedSpawnThere()
        {
            using Play play = new Play();
            string[] looks = Run(play, "wait 1", "hover Exit-home-kitchen", "look", "click Exit-home-kitchen", "wait 12",
                "key Space", "wait 1", "look").Split("> look");
            Assert.Contains("text HoverText: Go to Kitchen", looks[1]);
            Assert.Contains("cursor: exitCursor", looks[1]);
            Assert.Contains("scene: home-kitchen", looks[2]);
            // Spawn 2 of the kitchen stands by its door to the bedroom.
            Assert.Contains("player: (-8.0, 0.0, 10.0)", looks[2]);
            Assert.DoesNotContain("exception", play.Log);
        }

        // MoveScript read the ItemTracker of a clicked item that has none (the vase) and threw.
        [Fact]
        public void APaintingIsLookedAtWhereItHangsAndAVaseWithNothingToDoIsLeftAlone()
        {
            using Play play = new Play();
            string[] looks = Run(play, "wait 1", "hover Painting", "look", "click Painting", "wait 0.5", "look", "click CloseArt", "look",
                "click Vase", "wait 2", "look").Split("> look");
            Assert.Contains("text HoverText: Painting of the harbor", looks[1]);
            Assert.Contains("cursor: viewCursor", looks[1]);
            Assert.Contains("text ArtDesc: Boats in the harbor at dawn, painted by grandmother. The sea is very blue.", looks[2]);
            Assert.Contains("player: (0.0, 0.0, 0.0)", looks[2]);
            Assert.DoesNotContain("ArtDesc", looks[3]);
            Assert.Contains("player: (0.0, 0.0, 0.0)", looks[4]);
            Assert.DoesNotContain("exception", play.Log);
        }

        // CameraScript.FindPlayer placed the camera's z by buffery (8) instead of bufferz (10), so the
        // view slid after every area change.
        [Fact]
        public void TheCameraStartsAnAreaAtItsPlaceBehindThePlayer()
        {
            using Play play = new Play();
            string look = Play.LastLook(Run(play, "wait 0.1", "look"));
            Assert.Contains("camera: (-10.0, 8.0, -10.0)", look);
        }

        // MoveScript.TurnTowards looked for the LookAtMe spot under the spot the player walked to, which
        // has none, so the player turned to the radio's middle and not to its dial.
        [Fact]
        public void ThePlayerTurnsToTheDialOfTheRadioItWalkedTo()
        {
            using Play play = new Play();
            string look = Play.LastLook(Run(play, "wait 1", "click Radio", "wait 6", "look"));
            float[] at = Numbers(look, "player");
            Assert.True(Math.Abs(at[0] - 5.5f) < 0.15f && Math.Abs(at[2] - 4.5f) < 0.15f, look);
            int facing = int.Parse(Regex.Match(look, @"facing (\d+)").Groups[1].Value);
            Assert.True(facing <= 5 || facing >= 355, look);
        }
    }
}

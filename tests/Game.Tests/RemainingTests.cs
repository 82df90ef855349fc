/*
 * Checks smaller parts. These are the console button that shows and hides the log, the z_Vector
 * cross product and subtraction, the timed 3D text over the bed, the main menu's blur and clouds,
 * and the chicken walking to its feed. Most tests drive the host through Play. The z_Vector test
 * calls the methods directly, and the menu test runs the game in process on the Play data folder
 * to read component values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RemainingTests
    {

        [Fact]
        public void TheConsoleButtonShowsAndHidesTheLoggedLines()
        {
            using Play play = new Play();
            // In the kitchen the young man walks to the table, and the game logs as he goes.
            string output = play.Run(Play.NewGame.Concat(InventoryTests.Go("home-kitchen"))
                .Concat(new[] { "click ConsoleButton", "look", "click ConsoleButton", "look" }).ToArray());
            string[] looks = LooksTests.Looks(output);
            Assert.Contains("text ConsoleLog: ", looks[0]);
            Assert.DoesNotContain("ConsoleLog", looks[1]);
        }

        [Fact]
        public void ZVectorCrossesAndSubtractsFromTheFirstToTheSecond()
        {
            Vector3 a = new Vector3(1, 2, 3), b = new Vector3(4, 6, 8), res = Vector3.zero;
            Polybrush.z_Vector.Cross(a, b, ref res);
            // Worked cross product: (2·8−3·6, 3·4−1·8, 1·6−2·4) = (−2, 4, −2).
            Assert.Equal(new Vector3(-2, 4, -2), res);
            float x = 0, y = 0, z = 0;
            Polybrush.z_Vector.Cross(1, 2, 3, 4, 6, 8, ref x, ref y, ref z);
            // The float overload takes both vectors as six numbers and must agree with the Vector3
            // overload.
            Assert.Equal((-2f, 4f, -2f), (x, y, z));
            Polybrush.z_Vector.Subtract(a, b, ref res);
            // (4−1, 6−2, 8−3) = (3, 4, 5), which is b minus a: the second vector less the first.
            Assert.Equal(new Vector3(3, 4, 5), res);
        }

        [Fact]
        public void TheTextOverTheBedShowsForItsLifetime()
        {
            using Play play = new Play();
            // The first look comes right on arriving in the bedroom, and the second comes 20
            // seconds later, after the text is gone.
            string output = play.Run(Play.NewGame.Concat(new[] { "look", "wait 20", "look" }).ToArray());
            string[] looks = LooksTests.Looks(output);
            Assert.Contains("text3d BedText: Home, sweet home", looks[0]);
            Assert.DoesNotContain("BedText", looks[1]);
        }

        [Fact]
        public void TheMainMenusBlurSwingsAndItsCloudsDrift()
        {
            using Play play = new Play();
            using InProcessGame game = new InProcessGame();
            game.Run(play.Data, "wait 2");
            // Up by 0.05 a frame to past 3 (at 61 frames), then back down: after 2 s (100 frames) it is on its way down.
            float size = game.Find("Background").GetComponent(game.Script("MainMenuBlur")).blur.GetFloat("_Size");
            // The range leaves out both the starting value and the peak above 3, so only a blur
            // already turning back passes.
            Assert.InRange(size, 0.1f, 2.9f);
            float x = game.Find("Cloud1").transform.localPosition.x;
            Assert.InRange(x, -450f, -300.5f);
        }

        [Fact]
        public void TheChickenGoesToItsFeed()
        {
            using Play play = new Play();
            // The garden is reached from the bedroom through the kitchen and the living room.
            // After 6 seconds there, the chicken should stand at its feed.
            string look = Play.LastLook(play.Run(Play.NewGame.Concat(InventoryTests.Go("home-kitchen")).Concat(InventoryTests.Go("home-livingroom")).Concat(InventoryTests.Go("home-garden"))
                .Concat(new[] { "wait 6", "look" }).ToArray()));
            Assert.Contains("figure Chicken: (4.5, 0.0, -3.0)", look);
        }
    }
}

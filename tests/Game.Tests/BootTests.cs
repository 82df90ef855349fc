/*
 * Starts the game, waits two steps and checks that the final look shows the main menu with its
 * new-game button and build version.
 */
using Xunit;

namespace Game.Tests
{
    public class BootTests
    {
        [Fact]
        public void StartsAtTheMainMenu()
        {
            using Play play = new Play();
            string look = Play.LastLook(play.Run("wait 2", "look"));
            Assert.Contains("scene: main-menu", look);
            Assert.Contains("button NewGame", look);
            Assert.Contains("Build version: 1.0", look);
            // The log is checked too, so an exception written there fails the test.
            Assert.DoesNotContain("exception", play.Log);
        }
    }
}

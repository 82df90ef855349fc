/*
 * Checks the menus by running the host with scripted commands through Play and reading what each
 * "look" printed. It covers the loading screen between two areas, the credits and their return to
 * the main menu, and the pause menu's way back to the main menu and its Quit button. The game
 * echoes each command as "> command", so the tests cut the output at those echoes and each
 * assertion sees only what followed a given step.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        [Fact]
        public void LoadingScreenShowsTriviaAndWaitsForAKey()
        {
            // Between two areas.
            using Play play = new Play();
            // Play.NewGame brings the player into the first area, and the kitchen exit then opens
            // the loading screen. The first look comes 20 seconds in, before any key has been
            // pressed.
            string output = play.Run(Play.NewGame.Concat(new[] { "click Exit-home-kitchen", "wait 20", "look", "key Space", "wait 1", "look" }).ToArray());
            // Cutting at the echoed "> wait 20" keeps the main menu and intro output out of the
            // loading checks.
            string loading = output.Substring(output.IndexOf("> wait 20"));
            Assert.Contains("scene: loading-screen", loading);
            Assert.Matches("text Trivia: .+", loading);
            Assert.Contains("text PressAnyKey: Press Any Key To Continue", loading);
            // The kitchen shows only after Space and one more second, so the loading screen waited
            // for the key.
            Assert.Contains("scene: home-kitchen", Play.LastLook(output));
        }

        [Fact]
        public void CreditsPlayThenGoBackToTheMainMenu()
        {
            using Play play = new Play();
            // The second look comes 20 seconds after the first, by when the credits have ended on
            // their own.
            string output = play.Run("wait 1", "click Credits", "wait 1", "look", "wait 20", "look");
            Assert.Contains("scene: credits", output);
            Assert.Contains("text CreditsText:", output);
            Assert.Contains("scene: main-menu", Play.LastLook(output));
            // No game is saved: the menu, loaded again, has no Continue.
            Assert.DoesNotContain("button Continue", Play.LastLook(output));
        }

        [Fact]
        public void PauseMenuLeadsBackToTheMainMenuAndQuitEndsTheGame()
        {
            using Play play = new Play();
            // Escape is pressed once the first area is reached. The Quit click is the last command
            // before the "quit" that Play.Run adds itself.
            string output = play.Run("wait 1", "click NewGame", "wait 12", "key Space", "wait 3",
                "key Escape", "look", "click MainMenu", "wait 1", "look", "click Quit", "look");
            // A length of end minus start takes exactly the output between "> key Escape" and ">
            // click MainMenu", which is the paused look.
            string paused = output.Substring(output.IndexOf("> key Escape"), output.IndexOf("> click MainMenu") - output.IndexOf("> key Escape"));
            Assert.Contains("scene: home-bedroom", paused);
            Assert.Contains("button Resume", paused);
            string menu = output.Substring(output.IndexOf("> click MainMenu"));
            Assert.Contains("scene: main-menu", menu);
            Assert.DoesNotContain("button Resume", menu);
            Assert.Contains("[quit]", menu);
            // "[quit]" must be the last thing printed, trailing whitespace aside.
            Assert.EndsWith("[quit]", output.TrimEnd());
        }
    }
}

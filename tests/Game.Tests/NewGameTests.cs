using Xunit;

namespace Game.Tests
{
    public class NewGameTests
    {
        [Fact]
        public void NewGameEndsInTheFirstArea()
        {
            using Play play = new Play();
            string look = Play.LastLook(play.Run("wait 1", "click NewGame", "wait 12", "key Space", "wait 3", "look"));
            Assert.Contains("scene: home-bedroom", look);
            Assert.Contains("player: (0.0, 0.0, 0.0)", look);
        }

        [Fact]
        public void NewGameOverASaveAsksFirstAndStartsOnTheSecondPress()
        {
            using Play play = new Play();
            play.Run(Play.NewGame);
            string output = play.Run("wait 1", "click NewGame", "look", "click NewGame", "wait 1", "look");
            Assert.Contains("text OverwriteText:", output.Substring(0, output.LastIndexOf("> look")));
            Assert.Contains("scene: intro-cinematic", Play.LastLook(output));
        }
    }
}

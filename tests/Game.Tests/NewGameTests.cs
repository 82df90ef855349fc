/*
 * Starting a new game. From an empty data folder it ends in the first area at the origin. Over a
 * save, it asks first and then starts without the old game's talk and cupboard changes. The second
 * test runs the host twice on one data folder, so the first run leaves the save that the second
 * run's new game replaces.
 */
using System.Linq;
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

        /// <summary>
        /// Skip(3) in the first run drops the opening click, wait and look, because that run
        /// reaches the talk with its own click and topic choice.
        /// </summary>
        static readonly string[] TalkAndLeave = { "click npc_001", "wait 5", "look", "click IShouldGo", "wait 4", "click LeaveDialogue", "wait 2" };
        static readonly string[] Cupboard = InventoryTests.Go("home-kitchen").Concat(new[] { "click Cupboard", "wait 12", "look" }).ToArray();

        [Fact]
        public void NewGameOverASaveAsksFirstAndStartsCleanOnTheSecondPress()
        {
            // The old game's talk and cupboard (Saves/dia, Saves/conven) are not in the new one.
            using Play play = new Play();
            // This run asks npc_001 topic 1 and moves the Bird feed out of the cupboard, so both
            // changes are saved.
            play.Run(InventoryTests.Start.Concat(new[] { "click npc_001", "wait 5", "click 1:  Who are you?", "wait 4" }).Concat(TalkAndLeave.Skip(3))
                .Concat(Cupboard).Concat(new[] { "click Container/Bird feed", "click CloseUIBG" }).ToArray());
            string output = play.Run(new[] { "wait 1", "click NewGame", "look", "click NewGame", "wait 1", "look", "wait 11", "key Space", "wait 3" }
                .Concat(InventoryTests.Take("Backpack")).Concat(TalkAndLeave).Concat(Cupboard).ToArray());
            string[] looks = Play.Looks(output);
            // The first NewGame press only shows the overwrite prompt, and the second press starts
            // the intro.
            Assert.Contains("text OverwriteText:", looks[0]);
            Assert.Contains("scene: intro-cinematic", looks[1]);
            // Topic 1 is offered again, so the old talk is gone.
            Assert.Contains("text TopicText: 1:  Who are you?", looks[2]);
            // The Bird feed moved out in the first run is back in the cupboard.
            Assert.Contains("text ContainerName: Cupboard\nbutton Item(Clone)\ntext ItemName: Bird feed", looks[3]);
        }
    }
}

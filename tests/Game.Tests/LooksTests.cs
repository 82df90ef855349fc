/*
 * Checks how the player looks: outfits put on and taken off, the mirror view, and being drunk
 * after ale. Each test feeds a command script to Play, splits the printed output into its look
 * snapshots with Looks, and checks the snapshots in the order they were taken. MapStoreTests uses
 * the same Looks helper.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class LooksTests
    {

        /// <summary>What each `look` in the output showed, in order.</summary>
        internal static string[] Looks(string output) => output.Split("> look").Skip(1).Select(l => l.Substring(0, l.IndexOf("\n> ") + 1)).ToArray();

        [Fact]
        public void OutfitsAreWornFromTheMannequinAndTheBackpackAndTakenOffIntoTheWardrobeAndTheNeighbourGreetsEach()
        {
            using Play play = new Play();
            // This talk with the neighbour runs after each change of outfit, so looks[1], looks[3]
            // and looks[5] hold her greeting to the cloak, to the pyjamas and to no outfit at all.
            string[] edda = { "click npc_001", "wait 10", "look", "click IShouldGo", "wait 4", "click LeaveDialogue", "wait 2" };
            string output = play.Run(Play.NewGame.Concat(new[] { "click TravelCloak", "wait 8", "look" }).Concat(edda)
                .Concat(InventoryTests.Take("Backpack", "Pyjamas")).Concat(new[] { "key I", "wait 1", "click Striped pyjamas", "look", "key I", "wait 1" }).Concat(edda)
                .Concat(InventoryTests.Take("Wardrobe")).Concat(new[] { "click EquippedOutfit", "look", "click CloseUIBG" }).Concat(edda).ToArray());
            // Looks drops the text before the first look. It then cuts each part just after the
            // last line before the next "> " prompt, so each snapshot holds only that look's own
            // lines.
            string[] looks = Looks(output);
            Assert.Contains("player shows: Outfit-CLK\n", looks[0]);
            // Her greeting's ">PYJ" and ">NUD" match neither the cloak nor each other: the greeting's own line.
            Assert.Contains("text OpponentLine: Oh, good morning! Off on a trip in that cloak?", looks[1]);
            // The pyjamas worn, the cloak goes back into the backpack.
            Assert.Contains("player shows: Outfit-PYJ\n", looks[2]);
            Assert.Contains("text ItemName: Travel cloak", looks[2]);
            Assert.Contains("text OpponentLine: Still in your pyjamas, Wren? The morning's half gone!", looks[3]);
            // Taken off, they are in the wardrobe.
            Assert.DoesNotContain("player shows", looks[4]);
            // The pyjamas follow the container name directly, so they are the first item listed in
            // the wardrobe.
            Assert.Contains("text ContainerName: Wardrobe\nbutton Item(Clone)\ntext ItemName: Striped pyjamas", looks[4]);
            Assert.Contains("text OpponentLine: Oh, good morning! I let myself in, I hope you don't mind.", looks[5]);
        }

        [Fact]
        public void TheMirrorsViewShowsUntilClosed()
        {
            using Play play = new Play();
            string output = play.Run(Play.NewGame.Concat(new[] { "click Mirror", "wait 1", "look", "click MirrorClose", "look" }).ToArray());
            string[] looks = Looks(output);
            Assert.Contains("text MirrorText: I look back at myself. Not bad at all.", looks[0]);
            Assert.DoesNotContain("MirrorText", looks[1]);
        }

        [Fact]
        public void AleMakesThePlayerDrunkUntilTheySoberUp()
        {
            using Play play = new Play();
            // The choice clicked here only appears while drunk. The two 20-second waits that
            // follow let the drunkenness wear off in stages, with a look taken after each.
            string output = play.Run(InventoryTests.Start.Concat(InventoryTests.Go("home-kitchen")).Concat(InventoryTests.Take("Ale"))
                .Concat(new[] { "key I", "wait 1", "click Strong ale", "click Drink", "key I", "wait 1", "look" })
                .Concat(new[] { "click npc_004", "wait 12", "click 2:  Is that your twin brother?", "wait 3", "look", "wait 20", "look", "wait 20", "look" }).ToArray());
            string[] looks = Looks(output);
            Assert.Contains("player shows: DrunkBubbles", looks[0]);
            Assert.Contains("seeing smashed", looks[0]);
            // Drunk, the player lisps; the choice shows only while drunk.
            Assert.Contains("text ProtagonistLine: Isch that your twin brother?", looks[1]);
            // Twenty seconds on, the view has eased from smashed to drunk. After forty seconds,
            // both the bubbles and the altered view are gone.
            Assert.Contains("seeing drunk", looks[2]);
            Assert.DoesNotContain("DrunkBubbles", looks[3]);
            Assert.DoesNotContain("seeing", looks[3]);
        }
    }
}

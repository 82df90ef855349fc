using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class LooksTests
    {
        static readonly string[] NewGame = { "wait 1", "click NewGame", "wait 12", "key Space", "wait 3" };

        static string Between(string output, string from, string to)
        {
            int i = output.IndexOf(from);
            return output.Substring(i, output.IndexOf(to, i + from.Length) - i);
        }

        [Fact]
        public void OutfitsAreWornFromTheMannequinAndTheBackpackAndTakenOffIntoTheWardrobe()
        {
            using Play play = new Play();
            string output = play.Run(NewGame.Concat(new[] { "click TravelCloak", "wait 8", "look" })
                .Concat(InventoryTests.Take("Backpack", "Pyjamas")).Concat(new[] { "key I", "wait 1", "click Striped pyjamas", "look", "key I", "wait 1" })
                .Concat(InventoryTests.Take("Wardrobe")).Concat(new[] { "click EquippedOutfit", "look" }).ToArray());
            Assert.Contains("player shows: Outfit-CLK\n", Between(output, "> look", "> click"));
            // The pyjamas worn, the cloak goes back into the backpack.
            string swapped = Between(output, "> click Striped pyjamas", "> key I");
            Assert.Contains("player shows: Outfit-PYJ\n", swapped);
            Assert.Contains("text ItemName: Travel cloak", swapped);
            string off = Play.LastLook(output);
            Assert.DoesNotContain("player shows", off);
            Assert.Contains("text ContainerName: Wardrobe\nbutton Item(Clone)\ntext ItemName: Striped pyjamas", off);
        }

        [Fact]
        public void TheMirrorShowsThePlayerUntilClosed()
        {
            using Play play = new Play();
            string output = play.Run(NewGame.Concat(new[] { "click Mirror", "wait 1", "look", "click MirrorClose", "look" }).ToArray());
            Assert.Contains("text MirrorText: I look back at myself. Not bad at all.", Between(output, "> look", "> click MirrorClose"));
            Assert.DoesNotContain("MirrorText", Play.LastLook(output));
        }

        [Fact]
        public void AleMakesThePlayerDrunkUntilTheySoberUp()
        {
            using Play play = new Play();
            string output = play.Run(InventoryTests.Start.Concat(InventoryTests.Go("home-kitchen")).Concat(InventoryTests.Take("Ale"))
                .Concat(new[] { "key I", "wait 1", "click Strong ale", "click Drink", "key I", "wait 1", "look" })
                .Concat(new[] { "click npc_004", "wait 12", "click 2:  Is that your twin brother?", "wait 3", "look", "wait 20", "look", "wait 20", "look" }).ToArray());
            string smashed = Between(output, "> look", "> click npc_004");
            Assert.Contains("player shows: DrunkBubbles", smashed);
            Assert.Contains("seeing smashed", smashed);
            // Drunk, the player lisps; the choice shows only while drunk.
            Assert.Contains("text ProtagonistLine: Isch that your twin brother?", Between(output, "> click 2:", "> wait 20"));
            Assert.Contains("seeing drunk", Between(output, "> wait 20", "> wait 20\n> look\nscene"));
            string sober = Play.LastLook(output);
            Assert.DoesNotContain("DrunkBubbles", sober);
            Assert.DoesNotContain("seeing", sober);
        }
    }
}

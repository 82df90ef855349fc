using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class InventoryTests
    {
        /// <summary>Walks through the exit to the area and waits there through the loading screen.</summary>
        internal static string[] Go(string area) => new[] { "click Exit-" + area, "wait 20", "key Space", "wait 3" };

        /// <summary>Clicks each thing lying in the area and waits while the player walks over and takes it.</summary>
        internal static string[] Take(params string[] things) => things.SelectMany(t => new[] { "click " + t, "wait 12" }).ToArray();

        /// <summary>A new game: in the bedroom the backpack and the pouch are taken (the wallet holds the 20 coins a game starts with).</summary>
        internal static readonly string[] Start = Play.NewGame.Concat(Take("Backpack", "CoinPouch")).ToArray();

        /// <summary>Then in the kitchen a bread roll and two apples: the backpack holds the roll in slot 1 and two apples in slot 2.</summary>
        internal static readonly string[] Kitchen = Start.Concat(Go("home-kitchen")).Concat(Take("BreadRoll", "Apple1", "Apple2")).ToArray();

        [Fact]
        public void TakenThingsAreInTheBackpackWithTheirDescriptions()
        {
            using Play play = new Play();
            string look = Play.LastLook(play.Run(Start.Concat(Take("Coins", "HouseKey")).Concat(Go("home-kitchen"))
                .Concat(Take("BreadRoll", "Apple1", "Apple2", "Ale")).Concat(new[] { "key I", "wait 1", "hover Bread roll", "look" }).ToArray()));
            Assert.Contains("text ItemName: Bread roll", look);
            Assert.Contains("text ItemName: Apple\ntext NoInStack: 2", look);
            Assert.Contains("text ItemName: Strong ale", look);
            Assert.Contains("text ItemName: House key", look);
            Assert.Contains("text Money: 30", look);
            Assert.Contains("- Bread roll - /  / A soft bread roll, still a little warm.", look);
        }

        [Fact]
        public void EatingAndDrinkingUseThemUp()
        {
            using Play play = new Play();
            string output = play.Run(Kitchen.Concat(Take("Ale")).Concat(new[] { "key I", "wait 1",
                "click Bread roll", "look", "click Eat", "click Strong ale", "click Drink", "look" }).ToArray());
            Assert.Contains("text EatPopupText: Eat it?", output);
            string look = Play.LastLook(output);
            Assert.DoesNotContain("Bread roll", look);
            Assert.DoesNotContain("Strong ale", look);
            Assert.Contains("text ItemName: Apple", look);
            Assert.DoesNotContain("exception", play.Log);
        }

        [Fact]
        public void DiscardedIsLeftBehind()
        {
            using Play play = new Play();
            string output = play.Run(Kitchen.Concat(new[] { "key I", "wait 1", "click Discard", "click Bread roll", "look", "click DiscardClose", "look" }).ToArray());
            Assert.Contains("text DiscardText: Click what to leave behind.", output);
            string look = Play.LastLook(output);
            Assert.DoesNotContain("Bread roll", look);
            Assert.Contains("text ItemName: Apple\ntext NoInStack: 2", look);
        }

        [Fact]
        public void AFullBackpackLosesNothingToAnOutfitOrAGift()
        {
            // With all nine slots filled, the cloak taken off for the pyjamas found no room before the pyjamas left theirs,
            // and the apple given was swapped for one of two bird feeds, which frees no slot, and was gone.
            using Play play = new Play();
            string[] looks = Play.Looks(play.Run(Play.Commands(Start, Take("Pyjamas", "Wrapper1"), Go("home-kitchen"),
                new[] { "click Cupboard", "wait 12", "click Container/Bird feed", "click Container/Bird feed", "click Family cookbook", "click Harbor leaflet", "click CloseUIBG" },
                Take("BreadRoll", "Ale", "Letter", "Cloak"), new[] { "key I", "wait 1", "click Travel cloak", "key I", "wait 1" }, Take("KitchenLitter"),
                new[] { "key I", "wait 1", "click Striped pyjamas", "look", "key I", "wait 1" }, Go("home-bedroom"),
                new[] { "click npc_001", "wait 10", "click 1:  Who are you?", "wait 4", "click 1:  Why are you in my bedroom?", "wait 4",
                    "click IShouldGo", "wait 4", "click LeaveDialogue", "wait 3", "click Bird feed", "look", "click Bread roll", "look" })));
            Assert.Contains("player shows: Outfit-PYJ\n", looks[0]);
            Assert.Contains("text ItemName: Travel cloak", looks[0]);
            Assert.Equal(9, looks[0].Split('\n').Count(l => l.StartsWith("text ItemName:")));
            Assert.Contains("text ItemName: Bird feed\ntext NoInStack: 2", looks[1]);
            Assert.Contains("image DiscardImage: APL", looks[1]);
            Assert.Contains("text ItemName: Apple", looks[2]);
            Assert.Contains("image DiscardImage: BRD", looks[2]);
        }

        [Fact]
        public void FullBackpackRefusesTheNextThing()
        {
            // Taking things in the world never counted the slots they filled, so with all nine
            // filled the next one was taken anyway, and its description hid the refusal.
            using Play play = new Play();
            string[] looks = play.Run(Start.Concat(Take("Pyjamas")).Concat(Go("home-kitchen"))
                .Concat(new[] { "click Cupboard", "wait 12", "click Bird feed", "click Family cookbook", "click Harbor leaflet", "click CloseUIBG" })
                .Concat(Take("BreadRoll", "Ale", "Cloak", "KitchenLitter", "Apple1")).Concat(new[] { "click Apple2", "wait 3", "look", "key I", "wait 1", "look", "key I" })
                .Concat(Go("home-bedroom")).Concat(Take("Wrapper1")).Concat(new[] { "key J", "wait 1", "look" }).ToArray())
                .Split("> look");
            Assert.Contains("I have no space in my backpack", looks[1]);
            string look = looks[2];
            Assert.DoesNotContain("NoInStack", look);
            Assert.Equal(9, look.Split('\n').Count(l => l.StartsWith("text ItemName:")));
            // A wrapper left on the floor does not count toward tidying.
            Assert.Contains("Tidy up the bedroom (0/5)", looks[3]);
        }
    }
}

using System.Linq;
using Xunit;
using static Game.Tests.InventoryTests;

namespace Game.Tests
{
    public class ContainerVendorTests
    {
        /// <summary>With the roll and two apples (and 20 coins), on to Business Street, where the stall keeper shows his wares.</summary>
        static readonly string[] AtTheStall = Kitchen.Concat(Go("home-livingroom")).Concat(Go("home-garden")).Concat(Go("business-street"))
            .Concat(new[] { "click npc_002", "wait 10", "key Alpha1", "wait 6" }).ToArray();

        static string[] Then(params string[] commands) => AtTheStall.Concat(commands).ToArray();

        [Fact]
        public void TheCupboardKeepsWhatWasLeftInIt()
        {
            // Closed with the inventory key, the cupboard was neither saved nor let go of the player.
            // Its emptied slots were left out of the save, so the apples came back in another slot, as one;
            // and the shed key taken from it went nowhere.
            using Play play = new Play();
            string look = Play.LastLook(play.Run(Kitchen.Concat(new[] { "click Cupboard", "wait 12", "click Container/Bird feed", "click Backpack/Bread roll",
                "click Backpack/Apple", "click Backpack/Apple", "click Container/Family cookbook", "click Container/Shed key", "key I", "wait 1" })
                .Concat(Go("home-bedroom")).Concat(Go("home-kitchen")).Concat(new[] { "click Cupboard", "wait 12", "look" }).ToArray()));
            string cupboard = look.Substring(look.IndexOf("text ContainerName: Cupboard"));
            string backpack = look.Substring(0, look.IndexOf("text ContainerName: Cupboard"));
            Assert.Contains("text ItemName: Bird feed\nbutton", cupboard);
            Assert.Contains("text ItemName: Bread roll", cupboard);
            Assert.Contains("text ItemName: Bird feed", backpack);
            Assert.DoesNotContain("Bread roll", backpack);
            Assert.Contains("text ItemName: Apple\ntext NoInStack: 2", cupboard);
            Assert.Contains("text ItemName: Shed key", backpack);
            Assert.DoesNotContain("Shed key", cupboard);
        }

        [Fact]
        public void BuyingChargesTheBuyPriceOfEachOneTaken()
        {
            // Two apples marked in the stall's second slot were charged as one; the apple marked for sale in the
            // backpack's second slot was counted with them.
            using Play play = new Play();
            string look = Play.LastLook(play.Run(Then("click Backpack/Apple", "click Vendor/Apple", "click Vendor/Apple", "click Buy", "look")));
            Assert.Contains("text Money: 16", look);
            Assert.Contains("text ItemName: Apple\ntext NoInStack: 4", look);
        }

        [Fact]
        public void TheStallKeepsItsStockInItsSlots()
        {
            // The slot emptied by buying all the bird feed was left out of the save, so the ale came back as none.
            using Play play = new Play();
            string look = Play.LastLook(play.Run(Then("click Vendor/Bird feed", "click Vendor/Bird feed", "click Vendor/Bird feed", "click Buy", "click CloseUIBG", "wait 1")
                .Concat(Go("home-garden")).Concat(Go("business-street")).Concat(new[] { "click npc_002", "wait 10", "key Alpha1", "wait 6", "look" }).ToArray()));
            string stall = look.Substring(look.IndexOf("text VendorName:"));
            Assert.DoesNotContain("Bird feed", stall);
            Assert.Contains("text ItemName: Strong ale\ntext NoInStack: 2", stall);
            Assert.Contains("text ItemName: Town map\ncursor", stall);
        }

        [Fact]
        public void TooLittleMoneyIsRefused()
        {
            using Play play = new Play();
            string look = Play.LastLook(play.Run(Then("click Town map", "click Vendor/Strong ale", "click Vendor/Strong ale", "click Buy", "look")));
            Assert.Contains("button Buy (disabled)", look);
            Assert.Contains("text Money: 20 -26", look);
            Assert.DoesNotContain("button MapButton", look);
        }

        [Fact]
        public void AnEpisodesLastWordBringsTheEndOfEpisodePopup()
        {
            // /POP in a line: when the talk is over, the popup that offers the next episode shows.
            using Play play = new Play();
            string look = Play.LastLook(play.Run(Start.Concat(Go("home-kitchen")).Concat(Go("home-livingroom")).Concat(Go("home-garden")).Concat(Go("business-street"))
                .Concat(new[] { "click npc_002", "wait 10", "key Alpha4", "wait 10", "click LeaveDialogue", "wait 5", "look" }).ToArray()));
            Assert.Contains("text EndEpisodeText:", look);
            Assert.Contains("button EndEpisodeStore", look);
        }

        [Fact]
        public void SellingPaysTheSellPriceOfEachOneGiven()
        {
            // Two apples marked in the backpack's second slot were paid as one.
            using Play play = new Play();
            string look = Play.LastLook(play.Run(Then("click Backpack/Apple", "click Backpack/Apple", "click Sell", "look")));
            Assert.Contains("text Money: 22", look);
            int stall = look.IndexOf("text VendorName:");
            Assert.DoesNotContain("Apple", look.Substring(0, stall));
            Assert.Contains("text ItemName: Apple\ntext NoInStack: 7", look.Substring(stall));
        }

        [Fact]
        public void UnmarkingTakesBackOnlyItsOwnPrice()
        {
            // Unmarking a backpack item took back its price times the stall's stack in that slot (5 rolls).
            using Play play = new Play();
            string look = Play.LastLook(play.Run(Then("click Backpack/Bread roll", "click Backpack/Apple", "click Backpack/Bread roll", "look")));
            Assert.Contains("text Money: 20 +1", look);
        }
    }
}

// The things to carry: in the bedroom the backpack, the coin pouch, a few coins, the house key and the
// pyjamas; in the kitchen food and drink to take, a cloak, some litter and the cupboard with what is kept
// in it. (The vendor, npc_002 on Business Street, stands with the people in Areas.Dialog.cs.)
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static partial class Areas
    {
        static partial void PlaceInventory()
        {
            Add("home-bedroom", () =>
            {
                Essential(Thing("Backpack", "BAG", 2, 1), EssentialObject.TypeEnum.Backpack);
                Essential(Thing("CoinPouch", "PUR", 4, -2), EssentialObject.TypeEnum.Wallet);
                Essential(Thing("HouseKey", "HKY", 6, -1), EssentialObject.TypeEnum.Keys);
                ItemTracker coins = Thing("Coins", "COI", -3, -3);
                coins.iAmMoney = true;
                coins.numberOfCoinsInStack = 10;
                Thing("Pyjamas", "PYJ", -1, -5);
            });
            Add("home-kitchen", () =>
            {
                Thing("BreadRoll", "BRD", 3, 3);
                Thing("Apple1", "APL", 4, -1);
                Thing("Apple2", "APL", 5, -1);
                Thing("Ale", "ALE", 2, -3);
                Thing("Cloak", "CLK", -2, 6);
                Thing("KitchenLitter", "RUB", 1, 5);
                GameObject cupboard = Obj("Cupboard", null, "container").At(-5, 1, 0).Box(1.5f, 2, 1);
                ContainerScript c = cupboard.Add<ContainerScript>();
                c.whatAmI = "CPB";
                c.typeOfContent = ContainerScript.ContainerEnum.Items;
                c.myContent = new[] { "FEE", "CBK", "LEA", "SHK", null, null, null, null, null, null, null, null };
                c.currentItemStacks = new[] { 2, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0 };
            });
        }

        /// <summary>A thing lying in the area (tag item) that the player takes by clicking it.</summary>
        static ItemTracker Thing(string name, string id, float x, float z)
        {
            ItemTracker t = Obj(name, null, "item").At(x, 0.25f, z).Box(0.5f, 0.5f, 0.5f).Add<ItemTracker>();
            t.whatAmI = id;
            t.canBePickedUp = true;
            return t;
        }

        static void Essential(ItemTracker t, EssentialObject.TypeEnum what) => t.gameObject.Add<EssentialObject>().whatAmI = what;
    }
}

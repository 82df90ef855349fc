// The game manager prefab's inventory: the backpack panel with its slots, the keychain, the wallet and
// its money text, the eat/drink and discard popups, the container and vendor panels beside it (with
// their slots, names and the buy/sell buttons), the in-game inventory button and its key, and the
// prefab of an item's button (InventoryButton) that the scripts place in the slots.
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public static partial class GameManager
    {
        static partial void BuildInventory(GameObject gm, GameObject gui)
        {
            GUIScript g = gm.GetComponent<GUIScript>();
            InventoryScript inv = gm.GetComponent<InventoryScript>();
            inv.backpackSize = 9;
            inv.allItemsThatAreKeys = new[] { "HKY", "EKY" };
            inv.inventoryItemRestColor = Color.white;
            inv.inventoryItemHighlightColor = Color.yellow;
            inv.inventoryImage = ItemButton();
            gm.GetComponent<SettingsScript>().keyMouseInventoryKey = KeyCode.I;

            // The in-game button that opens the backpack; it shows the picture of what came or went.
            Button open = Btn(g.ingameGUI.transform, "InventoryButton", g, "Inventory");
            open.gameObject.Add<InventoryButtonFinder>();
            inv.inventoryButtonImage = open.GetComponent<Image>();
            inv.inventoryButtonAnim = g.inventoryButtonAnimator = open.gameObject.Add<Animator>();

            // The backpack panel: backpack, keychain, wallet and outfit, and the popups over them.
            GameObject menu = g.inventoryMenu = Obj("InventoryMenu", gui.transform);
            menu.Add<InventoryMenu>();
            menu.Add<Image>();
            menu.Add<Animator>();
            menu.SetActive(false);
            g.backpackGUI = Obj("BackpackGUI", menu.transform);
            inv.theBackpack = Obj("Backpack", g.backpackGUI.transform);
            inv.inventorySlotImages = Slots(inv.theBackpack.transform, "Slot", 9);
            g.keychainGUI = Obj("KeychainGUI", menu.transform);
            inv.theKeychain = Obj("Keychain", g.keychainGUI.transform);
            inv.keysSlotImages = Slots(inv.theKeychain.transform, "KeySlot", 6);
            g.walletGUI = Obj("WalletGUI", menu.transform);
            g.moneyText = Label(g.walletGUI.transform, "Money");
            g.walletCoins = Obj("WalletCoins", g.walletGUI.transform);
            g.walletCoins.Add<Image>();
            g.walletCoins.Add<Animator>();
            g.outfitGUI = Obj("OutfitGUI", menu.transform);
            Btn(menu.transform, "Discard", g, "OpenDiscardPopup");

            inv.eatItemPopup = Popup(menu.transform, "EatPopup", "Eat it?", "Eat", inv, "EatItem");
            inv.drinkItemPopup = Popup(menu.transform, "DrinkPopup", "Drink it?", "Drink", inv, "DrinkItem");
            // What was clicked goes in here, and what was in here goes back to the backpack; closed, it is left behind.
            GameObject discard = g.discardPopup = Obj("DiscardPopup", menu.transform, "discardPopup");
            discard.SetActive(false);
            Label(discard.transform, "DiscardText", "Click what to leave behind.");
            g.discardImage = Obj("DiscardImage", discard.transform).Add<Image>();
            Btn(discard.transform, "DiscardClose", discard, "SetActive", false);

            // A container's and a vendor's goods, beside the backpack.
            g.container = Obj("Container", gui.transform);
            g.container.Add<Animator>();
            g.container.SetActive(false);
            g.containerName = Label(g.container.transform, "ContainerName");
            inv.containerSlots = Slots(g.container.transform, "ContainerSlot", 12);
            g.bagContainerIcon = Icon(g.container.transform, "BagIcon");
            g.outfitContainerIcon = Icon(g.container.transform, "OutfitIcon");
            g.keyContainerIcon = Icon(g.container.transform, "KeyIcon");
            g.walletContainerIcon = Icon(g.container.transform, "WalletIcon");

            g.vendor = Obj("Vendor", gui.transform);
            g.vendor.Add<Animator>();
            g.vendor.SetActive(false);
            g.vendorName = Label(g.vendor.transform, "VendorName");
            inv.vendorSlots = Slots(g.vendor.transform, "VendorSlot", 12);
            inv.buyButton = Btn(g.vendor.transform, "Buy", inv, "BuyFromVendor");
            inv.sellButton = Btn(g.vendor.transform, "Sell", inv, "SellToVendor");
            g.bagVendorIcon = Icon(g.vendor.transform, "BagIcon");
            g.outfitVendorIcon = Icon(g.vendor.transform, "OutfitIcon");
            g.keyVendorIcon = Icon(g.vendor.transform, "KeyIcon");
            g.walletVendorIcon = Icon(g.vendor.transform, "WalletIcon");
        }

        /// <summary>The prefab (outside the game manager) of an item's button in a slot: its picture, its name, its stack count and how many of it are marked for a trade.</summary>
        static GameObject ItemButton()
        {
            GameObject g = Obj("Item");
            InventoryButton me = g.Add<InventoryButton>();
            g.Add<Image>();
            g.Add<Button>().Wire(me, "ClickMe");
            PointerHover hover = g.Add<PointerHover>();
            hover.target = me; hover.method = "SetHoverText";
            Label(g.transform, "ItemName");
            Label(g.transform, "NoInStack");
            Label(g.transform, "NoSelected");
            return g;
        }

        static Image[] Slots(Transform parent, string name, int n)
        {
            Image[] slots = new Image[n];
            for (int i = 0; i < n; i++) slots[i] = Obj(name + (i + 1), parent).Add<Image>();
            return slots;
        }

        static GameObject Icon(Transform parent, string name)
        {
            GameObject g = Obj(name, parent);
            g.Add<Image>();
            g.SetActive(false);
            return g;
        }

        static GameObject Popup(Transform parent, string name, string question, string yes, InventoryScript inv, string method)
        {
            Label(Closed(parent, name, out GameObject g), name + "Text", question);
            Btn(g.transform, yes, inv, method).Wire(g, "SetActive", false);
            Btn(g.transform, name + "No", g, "SetActive", false);
            return g;
        }
    }
}

// The game manager prefab's looks and the rest: the player's outfits and the mannequin figure that shows
// what the player wears, the drunk camera profiles, the mirror view, the companion choice popup, the travel
// map with its button and key, the buying parts of the episode store, and the debug console's button.
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public static partial class GameManager
    {
        /// <summary>The outfits (Items/items_outfits), as the player and the mannequin wear them.</summary>
        static readonly string[] outfits = { "PYJ", "CLK" };

        /// <summary>The episodes the map and the store know (DLCTracker.MoveToEpisode), with the area tag each one's map button names.</summary>
        static readonly (string episode, string area)[] episodes =
            { ("EP1", "HGA"), ("EP2", "BST"), ("EP3", "HAS"), ("EP4", "OTS"), ("EP5", "ACS"), ("EP6", "ENS"), ("EP7", "INS") };

        static partial void BuildLooks(GameObject gm, GameObject gui)
        {
            GUIScript g = gm.GetComponent<GUIScript>();
            InventoryScript inv = gm.GetComponent<InventoryScript>();
            CharacterCustomization looks = gm.GetComponent<CharacterCustomization>();
            Transform player = gm.GetComponentInChildren<PlayerFinder>(true).transform;
            // The player's name and colour in dialogs.
            looks.characterName = "Wren";
            looks.primaryColor = new Color(0.2f, 0.5f, 0.8f);

            // Each outfit on the player, shown while it is worn (CharacterCustomization.SetClothes).
            foreach (string tag in outfits) Outfit(player, tag, false);
            // The mannequin: the figure of the player that the mirror and the backpack show, with the
            // outfit worn and the backpack, pouch and keys the player has (EssentialItems.TurnOnOff).
            GameObject mannequin = Obj("Mannequin", gm.transform, "mannequin");
            mannequin.Add<SkinnedMeshRenderer>();
            foreach (string tag in outfits) Outfit(mannequin.transform, tag, true);
            EssentialItems essentials = gm.GetComponent<EssentialItems>();
            essentials.manObjects = new[] { MannequinObject.TypeEnum.Backpack, MannequinObject.TypeEnum.Wallet, MannequinObject.TypeEnum.Keys }
                .Select(kind =>
                {
                    MannequinObject m = Obj("Mannequin" + kind, mannequin.transform).Add<MannequinObject>();
                    m.whatAmI = kind;
                    m.gameObject.Add<MeshRenderer>();
                    return m;
                }).ToArray();
            // What a dialog's @ tag tells of the person's feelings goes to the player's FeelingsScript.
            player.gameObject.Add<FeelingsScript>();
            // The journal's task log page.
            JournalManager journal = gm.GetComponent<JournalManager>();
            journal.taskLogLeft.gameObject.Add<TaskLogFinder>();

            // Drunk, the camera shows the world through other profiles (CameraScript.GetDrunk/GetSmashed).
            CameraScript follow = gm.GetComponentInChildren<CameraScript>(true);
            follow.ppp = gm.GetComponentInChildren<PostProcessingBehaviour>(true);
            follow.drunkProfile = new PostProcessingProfile { name = "drunk" };
            follow.smashedProfile = new PostProcessingProfile { name = "smashed" };

            // The worn outfit's slot in the backpack: a click puts it into an open container.
            Button slot = Btn(g.outfitGUI.transform, "EquippedOutfit", inv, "ClickedOutfit", "Equipped");
            slot.tag = "outfit";
            inv.equippedOutfitImage = slot.GetComponent<Image>();
            Hover(slot.gameObject, gm.GetComponent<InteractScript>(), "SetHoverText", slot.gameObject, null);

            // The mirror: what the player sees of themself, and the words under it.
            Transform mirror = Closed(gui.transform, "MirrorView", out g.mirrorViewPanel);
            mirror.gameObject.Add<Image>();
            Label(mirror, "MirrorText");
            Btn(mirror, "MirrorClose", g, "CloseMirror");

            // A second companion asks to come along while one is already along: take the new one or keep the old.
            Transform choose = Closed(gui.transform, "CompanionSelect", out g.companionSelectPopup);
            Label(choose, "CompanionSelectText", "Only one friend can come along. Who shall it be?");
            g.oldCompanionImage = Obj("OldCompanion", choose).Add<Image>();
            g.newCompanionImage = Obj("NewCompanion", choose).Add<Image>();
            Btn(choose, "TakeNewCompanion", gm.GetComponent<CompanionTracker>(), "SelectNew").Wire(g, "CloseAll");
            Btn(choose, "KeepOldCompanion", gm.GetComponent<CompanionTracker>(), "SelectOld").Wire(g, "CloseAll");

            BuildMap(gm, gui, g);
            StoreBuying(EpisodePanel);

            // The debug console: its button shows and hides the lines the game logged.
            Btn(g.ingameGUI.transform, "ConsoleButton", gm.GetComponent<ConsoleOpener>(), "OpenConsole");
        }

        static void Outfit(Transform wearer, string tag, bool mannequin)
        {
            GameObject g = Obj("Outfit-" + tag, wearer);
            g.Add<SkinnedMeshRenderer>();
            ClothesFinder c = g.Add<ClothesFinder>();
            c.myTag = tag; c.isMannequin = mannequin;
            g.SetActive(false);
        }

        /// <summary>The travel map: a button per episode's area (the name shows while the mouse is over it), clouds over what is not out yet, the popup that asks before travelling, and the button and key that open it.</summary>
        static void BuildMap(GameObject gm, GameObject gui, GUIScript g)
        {
            TravelMapScript map = gm.GetComponent<TravelMapScript>();
            Transform panel = Closed(gui.transform, "TravelMap", out map.travelMap);
            panel.gameObject.Add<Image>();
            map.duberdonName = Label(panel, "MapTitle");
            map.currentDistrict = Label(panel, "CurrentDistrict");
            Transform areas = Obj("Areas", panel).transform, clouds = Obj("Clouds", panel).transform;
            map.areaButtons = new Button[episodes.Length];
            map.cloudAnimators = new Animator[episodes.Length];
            for (int i = 0; i < episodes.Length; i++)
            {
                // The button and the cloud carry the episode's name (TravelMapScript.LockUnlockButtons).
                map.areaButtons[i] = Btn(areas, episodes[i].episode, map, "ReadyToMoveToEpisode", episodes[i].episode);
                Hover(map.areaButtons[i].gameObject, map, "HoverAreaButton", episodes[i].area, "");
                map.cloudAnimators[i] = Obj(episodes[i].episode, clouds).Add<Animator>();
            }
            Transform ask = Closed(panel, "TravelPopup", out map.travelPopup);
            Label(ask, "TravelText", "Travel there?");
            Btn(ask, "TravelYes", map, "ReallyMoveToEpisode");
            Btn(ask, "TravelNo", map, "TravelPopupOnOff", false);
            Btn(panel, "MapClose", map, "CloseTravelMap");

            // Shown once the player has the map (GUIScript.SetMapGUIButton).
            g.mapButton = Btn(g.ingameGUI.transform, "MapButton", map, "OpenTravelMap").gameObject;
            gm.GetComponent<SettingsScript>().keyMouseMapKey = KeyCode.M;
        }

        /// <summary>
        /// What buys in the episode store (the panel: GameManager.Menus.cs): each episode's button asks to
        /// buy it, the popup that asks to be sure, the e-mail popup of a conference build, the scroll
        /// buttons, and the in-app store's purchaser that a mobile build buys through.
        /// </summary>
        static void StoreBuying(GameObject panel)
        {
            EpisodeStore store = panel.GetComponent<EpisodeStore>();
            panel.Add<CompleteProject.Purchaser>();
            foreach (Button b in store.allEpidoseButtons)
            {
                b.Wire(store, "SetMyImage", b.GetComponent<Image>());
                b.Wire(store, "AskBuyEpisode", b.name);
            }
            Transform sure = store.surePopup.transform;
            Label(sure, "SureText", "Get this episode?");
            Btn(sure, "SureYes", store, "BuyEpisode");
            Btn(sure, "SureNo", store, "CloseEpisodeSurePopup");
            Transform email = store.addEmailPopup.transform;
            Btn(email, "EmailSend", store, "EnterEmail");
            Btn(email, "EmailClose", store, "CloseEpisodeSurePopup");
            Btn(panel.transform, "ScrollRight", store, "ScrollEpisodeStore", true);
            Btn(panel.transform, "ScrollLeft", store, "ScrollEpisodeStore", false);
            // Restoring purchases is a thing of Apple's store (Purchaser.RestorePurchases).
            PlatformSpecific restore = Btn(panel.transform, "RestorePurchases", panel.GetComponent<CompleteProject.Purchaser>(), "RestorePurchases").gameObject.Add<PlatformSpecific>();
            restore.showOnIOS = true;
        }

        /// <summary>An event trigger's pointer enter and exit entries: while the mouse is over the object, the method gets enterArg; when it leaves, exitArg.</summary>
        static void Hover(GameObject g, MonoBehaviour target, string method, object enterArg, object exitArg)
        {
            PointerHover h = g.Add<PointerHover>();
            h.target = target; h.method = method; h.enterArg = enterArg; h.exitArg = exitArg;
        }
    }
}

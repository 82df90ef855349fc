// The game manager prefab's menus: the in-game button that opens the pause menu, the pause menu with its
// buttons, the save-game and end-episode popups, the backdrop behind open panels and the logo overlay.
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public static partial class GameManager
    {
        static partial void BuildMenus(GameObject gm, GameObject gui)
        {
            GUIScript g = gm.GetComponent<GUIScript>();

            // The on-screen buttons (Initiate turns them on outside console builds).
            g.mobileButtonPanel = Obj("ButtonPanel", g.ingameGUI.transform);
            Btn(g.mobileButtonPanel.transform, "MenuButton", g, "PauseMenu");

            // The backdrop behind an open panel: a click on it closes what is open.
            g.closeUIBG = Btn(gui.transform, "CloseUIBG", g, "CloseAll").gameObject;
            g.closeUIBG.SetActive(false);

            Transform pause = Closed(gui.transform, "PauseMenu", out g.pauseMenu);
            Label(pause, "PauseTitle", "Paused");
            Btn(pause, "Resume", g, "PauseMenu");
            Btn(pause, "PauseSettings", g, "Settings");
            Btn(pause, "SaveGame", g, "SaveGameFromPauseMenu");
            Btn(pause, "MainMenu", g, "MainMenu");
            Btn(pause, "Support", g, "Support");
            Btn(pause, "QuitGame", g, "QuitGame");

            // Asks before saving; the pause menu stays open behind it.
            Transform save = Closed(pause, "SaveGamePopup", out g.saveGamePopup);
            Label(save, "SaveGameText", "Save your progress now?");
            Button yes = Btn(save, "SaveYes", gm.GetComponent<SaveScript>(), "SaveState");
            yes.Wire(g.saveGamePopup, "SetActive", false);
            Btn(save, "SaveNo", g.saveGamePopup, "SetActive", false);

            // Shown when a dialog line ends an episode (/POP).
            Transform end = Closed(gui.transform, "EndEpisodePopup", out g.endEpisodePopup);
            Label(end, "EndEpisodeText", "That is the end of this episode. More of the town waits in the next one.");
            Btn(end, "EndEpisodeStore", gm.GetComponent<DLCTracker>(), "OpenEpisodeStore");
            Btn(end, "EndEpisodeClose", g, "SetEndEpisodePopup", false);

            gm.GetComponent<DLCTracker>().episodeStorePrefab = EpisodePanel;

            g.logoOverlay = Obj("LogoOverlay", gui.transform);
            g.logoOverlay.Add<Image>().sprite = Resources.Load<Sprite>("logo");
            g.logoOverlay.SetActive(false);
        }

        /// <summary>The episodes panel (main menu and in game): each episode's button, shown as owned or not, and a close button.</summary>
        static GameObject EpisodeStorePanel()
        {
            GameObject g = Obj("EpisodeStore");
            g.Add<Animator>();
            EpisodeStore store = g.Add<EpisodeStore>();
            Label(g.transform, "EpisodesTitle", "Episodes");
            store.allEpidoseButtons = new[] { Btn(g.transform, "EP1", null, null), Btn(g.transform, "EP2", null, null), Btn(g.transform, "EP3", null, null) };
            Btn(g.transform, "EpisodesClose", store, "KillMe");
            Closed(g.transform, "SurePopup", out store.surePopup);
            Closed(g.transform, "AddEmailPopup", out store.addEmailPopup);
            store.emailAdd = Obj("EmailAdd", store.addEmailPopup.transform).Add<InputField>();
            store.emailInfoText = Label(store.addEmailPopup.transform, "EmailInfo");
            return g;
        }
    }
}

// The scenes the game loads by name: each gets only the objects that the game's code looks up in it.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Fills Engine.SceneBuilders with one builder per scene name. LoadSceneNow looks a scene
        /// up by that name and throws an ArgumentException for a name that was never registered, so
        /// each name used in the game must be added here or in Areas.Register.
        /// </summary>
        public static void Register()
        {
            GameManager.Register();
            // The boot scene is the only one here that skips Common(), so it gets neither an
            // EventSystem nor a spawn location, only the "Init" object with its InitScript.
            Engine.SceneBuilders["boot"] = () => Obj("Init").Add<InitScript>();
            Engine.SceneBuilders["main-menu"] = MainMenu;
            // The length is in seconds and goes to ClipEvent.length: the intro switches scene
            // after 10 seconds, the credits after 20.
            Engine.SceneBuilders["intro-cinematic"] = () => Cinematic("Intro", 10);
            Engine.SceneBuilders["credits"] = () => Cinematic("Credits", 20);
            Engine.SceneBuilders["loading-screen"] = Loading;
            Areas.Register();
        }

        /// <summary>What every scene holds: the event system and the spawn location that brings the game manager.</summary>
        internal static PlayerSpawnLocation Common()
        {
            Obj("EventSystem").Add<EventSystem>();
            // Every scene built through Common gets exactly one spawn, number 1, at the origin.
            return Spawn(1, 0, 0, 0);
        }

        static PlayerSpawnLocation Spawn(int number, float x, float y, float z)
        {
            // The object's name carries the number (Spawn1 for number 1), and myNumber is set to
            // the same value.
            PlayerSpawnLocation s = Obj("Spawn" + number).At(x, y, z).Add<PlayerSpawnLocation>();
            s.myNumber = number;
            s.gameManagerPrefab = GameManager.Prefab;
            return s;
        }

        /// <summary>A cinematic: its animation sets switchScene when it has played for its length.</summary>
        static void Cinematic(string name, float length)
        {
            Common();
            // The support link in the credits: the pointer over it keeps a click on it from skipping them.
            PointerHover link = name != "Credits" ? null : Btn(null, "SupportLink", Object.FindObjectOfType<GUIScript>(), "Support").gameObject.Add<PointerHover>();
            // The link is made first because its button needs the GUIScript found in the scene.
            // Its PointerHover can only be pointed at the CinematicScript once that exists, which
            // is done on the last line.
            GameObject g = Obj(name);
            g.Add<Animator>();
            CinematicScript c = g.Add<CinematicScript>();
            ClipEvent clip = g.Add<ClipEvent>();
            // ClipEvent sets the member named here, switchScene, on the CinematicScript once the
            // clip has run for its length.
            clip.length = length; clip.target = c; clip.member = "switchScene";
            // "Intro" gets the opening line, and any other name (so far only "Credits") gets the
            // closing line.
            Label(g.transform, name + "Text", name == "Intro" ? "Long ago, in a town by the sea..." : "Thank you for playing.");
            if (link != null) { link.target = c; link.method = "HoverLink"; }
        }

        static void Loading()
        {
            Common();
            GameObject g = Obj("LoadingScreen");
            LoadingScreen l = g.Add<LoadingScreen>();
            l.sceneImage = Obj("SceneImage", g.transform).Add<Image>();
            l.triviaText = Label(g.transform, "Trivia");
            l.pressAnyKey = Label(g.transform, "PressAnyKey").gameObject;
            l.holdOn = Label(g.transform, "HoldOn", "Hold on...").gameObject;
            l.loadingAnimator = g.Add<Animator>();
            l.progressBar = Obj("ProgressBar", g.transform).Add<Image>();
            // A fill of 0 makes the bar start empty before any progress is shown.
            l.progressBar.fillAmount = 0;
        }

        static void MainMenu()
        {
            Common();
            GameObject canvas = Obj("MainMenu");
            MainMenuScript menu = canvas.Add<MainMenuScript>();
            menu.buildVersion = Label(canvas.transform, "BuildVersion");
            // Stores the new panel in menu.buttonsPanel and keeps its transform as the parent for
            // the buttons below.
            Transform buttons = (menu.buttonsPanel = Obj("ButtonsPanel", canvas.transform)).transform;
            // Of all the buttons, only Continue is kept on the menu, so the menu can show or hide
            // it.
            menu.continueButton = Btn(buttons, "Continue", menu, "Continue").gameObject;
            Btn(buttons, "NewGame", menu, "StartNewGame");
            Btn(buttons, "Settings", menu, "Settings");
            Btn(buttons, "Episodes", menu, "Episode");
            Btn(buttons, "Credits", menu, "Credits");
            Btn(buttons, "Quit", menu, "QuitGame");
            // All three social buttons call SocialClick, and only the code passed with them ("FB",
            // "TW", "PS") tells the links apart.
            Btn(buttons, "Facebook", menu, "SocialClick", "FB");
            Btn(buttons, "Twitter", menu, "SocialClick", "TW");
            Btn(buttons, "Publisher", menu, "SocialClick", "PS");
            menu.overWriteSavePanel = Obj("OverwriteSavePanel", canvas.transform);
            Label(menu.overWriteSavePanel.transform, "OverwriteText", "A saved game exists. Start a new game anyway?");
            Btn(menu.overWriteSavePanel.transform, "OverwriteYes", menu, "StartNewGame");
            // "Yes" starts a new game, like the NewGame button, while "No" passes false to close
            // the panel.
            Btn(menu.overWriteSavePanel.transform, "OverwriteNo", menu, "SetOverWritePanelOnOff", false);
            menu.settingsMenu = GameManager.SettingsMenu(canvas.transform);
            menu.episodePanelPrefab = GameManager.EpisodePanel;
            // The camera sits outside the canvas and carries the MainCamera tag, the tag that
            // Camera.main looks for in Unity.
            Obj("Main Camera", null, "MainCamera").At(0, 5, -10).Add<Camera>();
            MainMenuBlur blur = Obj("Background", canvas.transform).Add<MainMenuBlur>();
            blur.blur = Resources.Load<Material>("MainMenuBlur");
            blur.blurMin = 0; blur.blurMax = 3; blur.blurSpeed = 0.05f;
            // Clouds drift to and fro over the menu (CloudScript).
            for (int i = 0; i < 2; i++)
            {
                // With i = 0 the cloud sits at x = -300 and with i = 1 at x = 300, both at y =
                // 350.
                GameObject cloud = Obj("Cloud" + (i + 1), canvas.transform).At(-300 + 600 * i, 350, 0);
                cloud.Add<Image>();
                cloud.Add<CloudScript>().movementSize = 150;
            }
        }
    }
}

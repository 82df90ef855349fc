// The game manager prefab (tag trueGM, instantiated by PlayerSpawnLocation): the managers, the player,
// the main camera and the GUI with the panels, texts and buttons the scripts wire; and the other prefabs
// the scripts instantiate.
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public static partial class GameManager
    {
        // Each part of the GUI and the managers' wiring, in a file of its own (GameManager.<Part>.cs);
        // what a part leaves empty, Fill gives a plain object below.
        static partial void BuildMenus(GameObject gm, GameObject gui);
        /// <summary>
        /// Calls to a partial method that has no implementing part are dropped by the language, so
        /// a part's file can be absent and its call does nothing.
        /// </summary>
        static partial void BuildSave(GameObject gm, GameObject gui);
        static partial void BuildSettings(GameObject gm, GameObject gui);
        static partial void BuildMoving(GameObject gm, GameObject gui);
        static partial void BuildInventory(GameObject gm, GameObject gui);
        static partial void BuildDialog(GameObject gm, GameObject gui);
        static partial void BuildJournal(GameObject gm, GameObject gui);
        static partial void BuildLooks(GameObject gm, GameObject gui);

        /// <summary>
        /// Both are null until Register runs.
        /// </summary>
        public static GameObject Prefab, EpisodePanel;

        public static void Register()
        {
            // EpisodePanel must be built first: BuildMenus, run inside BuildGameManager, copies it
            // into DLCTracker.episodeStorePrefab, which would get null if the order were swapped.
            EpisodePanel = Engine.BuildPrefab(EpisodeStorePanel);
            Prefab = Engine.BuildPrefab(BuildGameManager);
        }

        static GameObject BuildGameManager()
        {
            // The root has no parent, and its tag is trueGM.
            GameObject gm = Obj("GameManager", null, "trueGM");
            GameObject gui = Obj("GUI", gm.transform);
            gui.Add<Canvas>();

            // The player and the camera.
            GameObject player = Obj("Player", gm.transform, "Player");
            // PlayerFinder is how Look finds the player, and how it leaves the player out of the
            // figures it lists.
            player.Add<PlayerFinder>();
            player.Add<NavMeshAgent>();
            player.Add<Animator>();
            // The player's collider is a 0.6 by 1.8 by 0.6 box; the kinematic Rigidbody on the
            // next line keeps physics from moving it.
            player.Box(0.6f, 1.8f, 0.6f);
            player.Add<Rigidbody>().isKinematic = true;
            player.Add<AudioSource>();
            // The bubbles start inactive; Look lists them under "player shows" along with any
            // renderers.
            Obj("DrunkBubbles", player.transform).Add<ParticleSystem>().gameObject.SetActive(false);
            GameObject cam = Obj("Main Camera", gm.transform, "MainCamera");
            cam.Add<Camera>().orthographic = true;
            cam.Add<MainCamera>();
            // The new profile has no name, so Look adds "seeing" only once a scene gives the
            // camera a named profile.
            cam.Add<PostProcessingBehaviour>().profile = new PostProcessingProfile();
            // The ears ride with the camera and turn toward the AntiCamera (SoundListener).
            Obj("Listener", cam.transform).Add<AudioListener>().gameObject.Add<SoundListener>();
            CameraScript follow = Obj("CameraRig", gm.transform).Add<CameraScript>();
            // All three buffers start at 10, and BuildMoving later sets buffery to 8 on this same
            // rig, so the final values are x 10, y 8 and z 10.
            follow.bufferx = follow.buffery = follow.bufferz = follow.standardBuffer = 10;
            follow.closeCameraSize = 3; follow.midCameraSize = 5; follow.farCameraSize = 8;
            Obj("AntiCamera", gm.transform).Add<AntiCamera>();

            // The managers.
            MoveScript move = gm.Add<MoveScript>();
            SettingsScript settings = gm.Add<SettingsScript>();
            settings.currentLanguage = "en";
            gm.Add<SaveScript>();
            AudioManager audio = gm.Add<AudioManager>();
            audio.generalMusicSource = Obj("MusicSource", gm.transform).Add<AudioSource>();
            audio.generalSFXSource = Obj("SFXSource", gm.transform).Add<AudioSource>();
            audio.specSFXSource = Obj("SpecSFXSource", gm.transform).Add<AudioSource>();
            // Every manager is added before the Build parts run, because they reach the managers
            // through gm.GetComponent.
            GUIScript guiScript = gm.Add<GUIScript>();
            InventoryScript inventory = gm.Add<InventoryScript>();
            gm.Add<KnownFacts>();
            JournalManager journal = gm.Add<JournalManager>();
            gm.Add<EssentialItems>();
            DialogScript dialog = gm.Add<DialogScript>();
            CharacterCustomization looks = gm.Add<CharacterCustomization>();
            gm.Add<CompanionTracker>();
            PuzzleScript puzzle = gm.Add<PuzzleScript>();
            InteractScript interact = gm.Add<InteractScript>();
            gm.Add<HintSystem>();
            TravelMapScript map = gm.Add<TravelMapScript>();
            gm.Add<AreaInventory>();
            VoiceOver voice = gm.Add<VoiceOver>();
            gm.Add<AchievementScript>();
            DLCTracker dlc = gm.Add<DLCTracker>();
            gm.Add<AnalyticsScript>();
            Console console = gm.Add<Console>();
            gm.Add<ConsoleOpener>();

            // The GUI.
            guiScript.allGUI = gui;
            // ingameGUI must exist before BuildMenus, which parents the button panel to it.
            guiScript.ingameGUI = Obj("IngameGUI", gui.transform);
            guiScript.ingameGUI.Add<IngameGUI>();
            GameObject fade = Obj("Fade", gui.transform);
            StateChanger fader = fade.Add<StateChanger>();
            fader.fadeToBlack = true;
            fade.Add<Animator>();
            console.logText = Label(gui.transform, "ConsoleLog");

            // BuildMoving looks up "Player" by name with transform.Find, so the player has to be
            // built above before it runs.
            BuildMenus(gm, gui);
            BuildSave(gm, gui);
            BuildSettings(gm, gui);
            BuildMoving(gm, gui);
            BuildInventory(gm, gui);
            BuildJournal(gm, gui);
            // After the journal: the puzzle sits on the journal's quiz page.
            BuildDialog(gm, gui);
            BuildLooks(gm, gui);

            // Fill runs after every part, so it fills only what the parts left empty.
            Fill(guiScript, gui.transform);
            Fill(inventory, gui.transform);
            Fill(journal, gui.transform);
            Fill(dialog, gui.transform, "currentNPCTracker");
            Fill(looks, gm.transform);
            Fill(puzzle, gui.transform);
            Fill(interact, gui.transform);
            Fill(map, gui.transform);
            Fill(voice, gm.transform);
            Fill(dlc, gui.transform);
            // The move script is filled under gm itself rather than the GUI, like looks and voice.
            Fill(move, gm.transform, "mainCamera", "agent", "playerAnimator", "currentMoveToObject");
            return gm;
        }
    }
}

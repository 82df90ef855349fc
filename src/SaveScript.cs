/*
 * Saves a game's progress and settings as many small text files in a Saves folder. The settings
 * component chooses one of three path forms: persistentDataPath plus "Saves/" on mobile, "Saves/"
 * on OSX, and "Saves\\" for other builds. Start finds the other game components, creates any
 * missing file with a default, and then loads volumes, key bindings, vsync, hints, font size and
 * click mode, so each of those reads finds its file. SaveState writes the whole game state, and
 * the per-NPC dialog and per-container saves write their own file and then run SaveState too.
 * LoadSave reads the same files back into the quest log, inventory, facts, items, outfit, money,
 * object states and companion. Each file has its own hand-made format, so a writer and its loader
 * have to change together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;


/// <summary>
/// Holds references to the other game components in fields filled by FindScripts. Several methods
/// run FindScripts again when a reference they check is null, because Unity reports a destroyed
/// component as null.
/// </summary>
public class SaveScript : MonoBehaviour {
    /// <summary>
    /// Mirrors whether the empty marker file hs.txt exists. CheckHasSaveFile sets it at start, and
    /// SetHasSaveFile changes it on save and reset.
    /// </summary>
    public bool hasSaveFile;
    /// <summary>
    /// Scene name kept in sc.txt. SaveState sets it from the active scene and LoadSave reads it
    /// back from the file.
    /// </summary>
    public string activeScene;
    InventoryScript inventoryScript;
    KnownFacts knownFacts;
    JournalManager questLog;
    EssentialItems essentialItems;
    DialogScript dialogScript;
    GUIScript guiScript;
    MoveScript moveScript;
    SettingsScript settingsScript;
    CharacterCustomization characterCustomization;
    AudioManager audioManager;
    CompanionTracker companionTracker;
    PuzzleScript puzzleScript;

    /// <summary>
    /// True while SaveState runs. It is set as SaveState begins and cleared after the save
    /// animation has been started.
    /// </summary>
    public bool isSaving;

    /// <summary>
    /// Player coordinates. SaveLocation writes them to ps.txt as "X+Y+Z+", and LoadPlayerPosition
    /// fills them from that file.
    /// </summary>
    public float playerPositionX;
    public float playerPositionY;
    public float playerPositionZ;

    /// <summary>
    /// Set at the end of LoadSave. While it is true, SaveLocation leaves ps.txt as it is.
    /// </summary>
    public bool movingCharacterOnLoad;

    string applicationPath;

    /// <summary>
    /// Maps a GameObject name to the active state it should have. SaveObjectState mirrors the whole
    /// map to os.txt, LoadObjectStates rebuilds it from that file, and CheckObjectState applies it
    /// to the scene.
    /// </summary>
    Dictionary<string, bool> objectStates = new Dictionary<string, bool>();

    // Use this for initialization
    void Start () {
        // The order matters. FindScripts sets settingsScript, which every later step reads to pick
        // its paths. CheckHasSaveFile ends by calling CreateSaveFiles, so the files the four
        // loaders read exist before they run; File.ReadAllText throws FileNotFoundException on a
        // missing file.
        FindScripts();
        CheckHasSaveFile();
        LoadVolumes();
        LoadKeyBindings();
        LoadVsyncAndHints();
        LoadFontSizeAndClick();
    }

    /// <summary>
    /// Each lookup returns one component of that type, or null when none is in the scene. The
    /// lookups are independent, so a component that is missing leaves just its own field null.
    /// </summary>
    void FindScripts () {
        inventoryScript = FindObjectOfType<InventoryScript>();
        knownFacts = FindObjectOfType<KnownFacts>();
        questLog = FindObjectOfType<JournalManager>();
        essentialItems = FindObjectOfType<EssentialItems>();
        dialogScript = FindObjectOfType<DialogScript>();
        guiScript = FindObjectOfType<GUIScript>();
        moveScript = FindObjectOfType<MoveScript>();
        settingsScript = FindObjectOfType<SettingsScript>();
        characterCustomization = FindObjectOfType<CharacterCustomization>();
        audioManager = FindObjectOfType<AudioManager>();
        companionTracker = FindObjectOfType<CompanionTracker>();
        puzzleScript = FindObjectOfType<PuzzleScript>();
    }

    /// <summary>
    /// Creates only what is missing. Each absent file is created empty, and a few get a default
    /// written into it. Files that already exist, and the settings they hold, are left untouched,
    /// so running this at every start keeps saved values.
    /// </summary>
    void CreateSaveFiles () {
        // Only five references are checked here, but FindScripts refills all of them. That
        // includes settingsScript and audioManager, which the branches below use.
        if (inventoryScript == null || knownFacts == null || questLog == null || essentialItems == null || dialogScript == null) {
            FindScripts();
        }
        // The mobile branch builds paths by appending "Saves/..." directly to persistentDataPath.
        // It creates dia/ and conven/ but no km.txt or co.txt, and LoadKeyBindings reads neither
        // file on mobile.
        if (settingsScript.isMobileBuild) {
            if (!Directory.Exists(Application.persistentDataPath + "Saves/dia/")) {
                Directory.CreateDirectory(Application.persistentDataPath + "Saves/dia/");
            }
            if (!Directory.Exists(Application.persistentDataPath + "Saves/conven/")) {
                Directory.CreateDirectory(Application.persistentDataPath + "Saves/conven/");
            }
            if (!File.Exists(Application.persistentDataPath + "Saves/kf.txt")) {
                // CreateText returns an open StreamWriter. The empty using block disposes it at
                // once, which closes the file so that a later WriteAllText on the same path can
                // open it.
                using (File.CreateText(Application.persistentDataPath + "Saves/kf.txt")){}  
            }
            if (!File.Exists(Application.persistentDataPath + "Saves/it.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/it.txt")){}  
            }
            if (!File.Exists(Application.persistentDataPath + "Saves/ct.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/ct.txt")){}  
            }
            if (!File.Exists(Application.persistentDataPath + "Saves/ft.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/ft.txt")){}  
            }
            if (!File.Exists(Application.persistentDataPath + "Saves/ei.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/ei.txt")){}  
            }
            if (!File.Exists(Application.persistentDataPath + "Saves/po.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/po.txt")){}  
            }
            if (!File.Exists(Application.persistentDataPath + "Saves/so.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/so.txt")){}  
            }
            if (!File.Exists(Application.persistentDataPath + "Saves/mo.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/mo.txt")){}  
            }
            if (!File.Exists(Application.persistentDataPath + "Saves/ke.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/ke.txt")){}  
            }
            if (!File.Exists(Application.persistentDataPath + "Saves/os.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/os.txt")){}  
            }
            if (!File.Exists(Application.persistentDataPath + "Saves/sc.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/sc.txt")){}  
            }
            if (!File.Exists(Application.persistentDataPath + "Saves/ps.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/ps.txt")){}  
            }
            if (!File.Exists(Application.persistentDataPath + "Saves/ev.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/ev.txt")){}  
            }
            // Each volume file starts at "1", and the matching AudioManager field is set to 1 in
            // the same step, so the first LoadVolumes and the audio component agree.
            if (!File.Exists(Application.persistentDataPath + "Saves/v1.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/v1.txt")){}  
                File.WriteAllText(Application.persistentDataPath + "Saves/v1.txt", "1");
                audioManager.masterVolume = 1;
            }
            if (!File.Exists(Application.persistentDataPath + "Saves/v2.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/v2.txt")){}  
                File.WriteAllText(Application.persistentDataPath + "Saves/v2.txt", "1");
                audioManager.musicVolume = 1;
            }
            if (!File.Exists(Application.persistentDataPath + "Saves/v3.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/v3.txt")){}  
                File.WriteAllText(Application.persistentDataPath + "Saves/v3.txt", "1");
                audioManager.sfxVolume = 1;
            }
            if (!File.Exists(Application.persistentDataPath + "Saves/v4.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/v4.txt")){}  
                File.WriteAllText(Application.persistentDataPath + "Saves/v4.txt", "1");
                audioManager.ambienceVolume = 1;
            }
            if (!File.Exists(Application.persistentDataPath + "Saves/nl.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/nl.txt")){}  
            }
            if (!File.Exists(Application.persistentDataPath + "Saves/nr.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/nr.txt")){}  
            }
            if (!File.Exists(Application.persistentDataPath + "Saves/pe.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/pe.txt")){}  
            }
            // tc.txt holds one digit per toggle: talking at position 0, click required in loading
            // at 1, and camera one-to-one at 2, with "0" meaning off. The default "110" loads
            // talking on, click required on and the camera mode off.
            if (!File.Exists(Application.persistentDataPath + "Saves/tc.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/tc.txt")){}  
                File.WriteAllText(Application.persistentDataPath + "Saves/tc.txt", "110");
            }
            if (!File.Exists(Application.persistentDataPath + "Saves/lo.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/lo.txt")){}  
            }
            // vs.txt holds a vsync digit followed by a hint digit, so the mobile default "02"
            // loads vsync 0 and hint level 2.
            if (!File.Exists(Application.persistentDataPath + "Saves/vs.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/vs.txt")){}  
                File.WriteAllText(Application.persistentDataPath + "Saves/vs.txt", "02");
            }
            // fs.txt holds a two-digit font size followed by a click digit, where "0" means
            // clickToWalkOff is true. The mobile default "401" loads font size 40 with
            // clickToWalkOff false.
            if (!File.Exists(Application.persistentDataPath + "Saves/fs.txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/fs.txt")){}  
                File.WriteAllText(Application.persistentDataPath + "Saves/fs.txt", "401");
            }

        } else if (settingsScript.isOSXBuild) {
            // On desktop the Saves folder is a relative path, so it sits under the process working
            // directory. It is created before its subfolders and files.
            if (!Directory.Exists("Saves/")) {
                Directory.CreateDirectory("Saves/");
            }
            if (!Directory.Exists("Saves/dia/")) {
                Directory.CreateDirectory("Saves/dia/");
            }
            if (!Directory.Exists("Saves/conven/")) {
                Directory.CreateDirectory("Saves/conven/");
            }
            if (!File.Exists("Saves/kf.txt")) {
                using (File.CreateText("Saves/kf.txt")){}  
            }
            if (!File.Exists("Saves/it.txt")) {
                using (File.CreateText("Saves/it.txt")){}  
            }
            if (!File.Exists("Saves/ct.txt")) {
                using (File.CreateText("Saves/ct.txt")){}  
            }
            if (!File.Exists("Saves/ft.txt")) {
                using (File.CreateText("Saves/ft.txt")){}  
            }
            if (!File.Exists("Saves/ei.txt")) {
                using (File.CreateText("Saves/ei.txt")){}  
            }
            if (!File.Exists("Saves/po.txt")) {
                using (File.CreateText("Saves/po.txt")){}  
            }
            if (!File.Exists("Saves/so.txt")) {
                using (File.CreateText("Saves/so.txt")){}  
            }
            if (!File.Exists("Saves/mo.txt")) {
                using (File.CreateText("Saves/mo.txt")){}  
            }
            if (!File.Exists("Saves/ke.txt")) {
                using (File.CreateText("Saves/ke.txt")){}  
            }
            if (!File.Exists("Saves/os.txt")) {
                using (File.CreateText("Saves/os.txt")){}  
            }
            if (!File.Exists("Saves/sc.txt")) {
                using (File.CreateText("Saves/sc.txt")){}  
            }
            if (!File.Exists("Saves/ps.txt")) {
                using (File.CreateText("Saves/ps.txt")){}  
            }
            if (!File.Exists("Saves/ev.txt")) {
                using (File.CreateText("Saves/ev.txt")){}  
            }
            if (!File.Exists("Saves/v1.txt")) {
                using (File.CreateText("Saves/v1.txt")){}  
                File.WriteAllText("Saves/v1.txt", "1");
                audioManager.masterVolume = 1;
            }
            if (!File.Exists("Saves/v2.txt")) {
                using (File.CreateText("Saves/v2.txt")){}  
                File.WriteAllText("Saves/v2.txt", "1");
                audioManager.musicVolume = 1;
            }
            if (!File.Exists("Saves/v3.txt")) {
                using (File.CreateText("Saves/v3.txt")){}  
                File.WriteAllText("Saves/v3.txt", "1");
                audioManager.sfxVolume = 1;
            }
            if (!File.Exists("Saves/v4.txt")) {
                using (File.CreateText("Saves/v4.txt")){}  
                File.WriteAllText("Saves/v4.txt", "1");
                audioManager.ambienceVolume = 1;
            }
            // km.txt lists six key names, each ended by "+", in the order journal, inventory, run,
            // reveal, quicksave and map. LoadKeyBindings assigns them by that position.
            if (!File.Exists("Saves/km.txt")) {
                using (File.CreateText("Saves/km.txt")){}  
                File.WriteAllText("Saves/km.txt", "J+I+LeftShift+Tab+Q+M+");
            }
            if (!File.Exists("Saves/co.txt")) {
                using (File.CreateText("Saves/co.txt")){}  
                // co.txt has the same form with five slots: journal, inventory, run, reveal and
                // quicksave, with no map key.
                File.WriteAllText("Saves/co.txt", "JoystickButton1+JoystickButton2+JoystickButton3+JoystickButton4+JoystickButton5+");
            }
            if (!File.Exists("Saves/nl.txt")) {
                using (File.CreateText("Saves/nl.txt")){}  
            }
            if (!File.Exists("Saves/nr.txt")) {
                using (File.CreateText("Saves/nr.txt")){}  
            }
            if (!File.Exists("Saves/pe.txt")) {
                using (File.CreateText("Saves/pe.txt")){}  
            }
            if (!File.Exists("Saves/tc.txt")) {
                using (File.CreateText("Saves/tc.txt")){}  
                File.WriteAllText("Saves/tc.txt", "110");
            }
            if (!File.Exists("Saves/lo.txt")) {
                using (File.CreateText("Saves/lo.txt")){}  
            }
            if (!File.Exists("Saves/vs.txt")) {
                using (File.CreateText("Saves/vs.txt")){}  
                // The desktop default "22" loads vsync 2 and hint level 2. The fs.txt default
                // "300" below loads font size 30 with clickToWalkOff true.
                File.WriteAllText("Saves/vs.txt", "22");
            }
            if (!File.Exists("Saves/fs.txt")) {
                using (File.CreateText("Saves/fs.txt")){}  
                File.WriteAllText("Saves/fs.txt", "300");
            }
        } else {
            // This branch covers every build that is neither mobile nor OSX and uses backslash
            // paths. Its files and defaults match the OSX branch.
            if (!Directory.Exists("Saves\\")) {
                Directory.CreateDirectory("Saves\\");
            }
            if (!Directory.Exists("Saves\\dia\\")) {
                Directory.CreateDirectory("Saves\\dia\\");
            }
            if (!Directory.Exists("Saves\\conven\\")) {
                Directory.CreateDirectory("Saves\\conven\\");
            }
            if (!File.Exists("Saves\\kf.txt")) {
                using (File.CreateText("Saves\\kf.txt")){}  
            }
            if (!File.Exists("Saves\\it.txt")) {
                using (File.CreateText("Saves\\it.txt")){}  
            }
            if (!File.Exists("Saves\\ct.txt")) {
                using (File.CreateText("Saves\\ct.txt")){}  
            }
            if (!File.Exists("Saves\\ft.txt")) {
                using (File.CreateText("Saves\\ft.txt")){}  
            }
            if (!File.Exists("Saves\\ei.txt")) {
                using (File.CreateText("Saves\\ei.txt")){}  
            }
            if (!File.Exists("Saves\\po.txt")) {
                using (File.CreateText("Saves\\po.txt")){}  
            }
            if (!File.Exists("Saves\\so.txt")) {
                using (File.CreateText("Saves\\so.txt")){}  
            }
            if (!File.Exists("Saves\\mo.txt")) {
                using (File.CreateText("Saves\\mo.txt")){}  
            }
            if (!File.Exists("Saves\\ke.txt")) {
                using (File.CreateText("Saves\\ke.txt")){}  
            }
            if (!File.Exists("Saves\\os.txt")) {
                using (File.CreateText("Saves\\os.txt")){}  
            }
            if (!File.Exists("Saves\\sc.txt")) {
                using (File.CreateText("Saves\\sc.txt")){}  
            }
            if (!File.Exists("Saves\\ps.txt")) {
                using (File.CreateText("Saves\\ps.txt")){}  
            }
            if (!File.Exists("Saves\\ev.txt")) {
                using (File.CreateText("Saves\\ev.txt")){}  
            }
            if (!File.Exists("Saves\\v1.txt")) {
                using (File.CreateText("Saves\\v1.txt")){}  
                File.WriteAllText("Saves\\v1.txt", "1");
                audioManager.masterVolume = 1;
            }
            if (!File.Exists("Saves\\v2.txt")) {
                using (File.CreateText("Saves\\v2.txt")){}  
                File.WriteAllText("Saves\\v2.txt", "1");
                audioManager.musicVolume = 1;
            }
            if (!File.Exists("Saves\\v3.txt")) {
                using (File.CreateText("Saves\\v3.txt")){}  
                File.WriteAllText("Saves\\v3.txt", "1");
                audioManager.sfxVolume = 1;
            }
            if (!File.Exists("Saves\\v4.txt")) {
                using (File.CreateText("Saves\\v4.txt")){}  
                File.WriteAllText("Saves\\v4.txt", "1");
                audioManager.ambienceVolume = 1;
            }
            if (!File.Exists("Saves\\km.txt")) {
                using (File.CreateText("Saves\\km.txt")){}  
                File.WriteAllText("Saves\\km.txt", "J+I+LeftShift+Tab+Q+M+");
            }
            if (!File.Exists("Saves\\co.txt")) {
                using (File.CreateText("Saves\\co.txt")){}  
                File.WriteAllText("Saves\\co.txt", "JoystickButton1+JoystickButton2+JoystickButton3+JoystickButton4+JoystickButton5+");
            }
            if (!File.Exists("Saves\\nl.txt")) {
                using (File.CreateText("Saves\\nl.txt")){}  
            }
            if (!File.Exists("Saves\\nr.txt")) {
                using (File.CreateText("Saves\\nr.txt")){}  
            }
            if (!File.Exists("Saves\\pe.txt")) {
                using (File.CreateText("Saves\\pe.txt")){}  
            }
            if (!File.Exists("Saves\\tc.txt")) {
                using (File.CreateText("Saves\\tc.txt")){}  
                File.WriteAllText("Saves\\tc.txt", "110");
            }
            if (!File.Exists("Saves\\lo.txt")) {
                using (File.CreateText("Saves\\lo.txt")){}  
            }
            if (!File.Exists("Saves\\vs.txt")) {
                using (File.CreateText("Saves\\vs.txt")){}  
                File.WriteAllText("Saves\\vs.txt", "22");
            }
            if (!File.Exists("Saves\\fs.txt")) {
                using (File.CreateText("Saves\\fs.txt")){}  
                File.WriteAllText("Saves\\fs.txt", "300");
            }
        }
    }

    /// <summary>
    /// Applies the recorded states by name. Every GameObject the search returns whose name is a key
    /// gets SetActive with the stored flag, so objects that share a name all get the same state.
    /// </summary>
    public void CheckObjectState () {
        GameObject[] allObjects = FindObjectsOfType<GameObject>();
        foreach(GameObject thisObject in allObjects) {
            if (objectStates.ContainsKey(thisObject.name)) {
                bool onOff;
                // The ContainsKey check above guarantees the key is present here, so onOff
                // receives the stored flag.
                objectStates.TryGetValue(thisObject.name, out onOff);
                thisObject.SetActive(onOff);
            }
        }
    }

    public void SaveObjectState (string thisObject, bool onOff) {
        // A name already recorded takes the new state, and os.txt is written anew from the
        // dictionary, one entry per name.
        if (!objectStates.ContainsKey(thisObject)) {
            objectStates.Add(thisObject, onOff);
        } else {
            objectStates[thisObject] = onOff;
        }
        // Each entry is written as "+", then a flag digit, then the name, with no other separator.
        // For example {door: true, lamp: false} gives "+1door+0lamp". LoadObjectStates splits this
        // text on "+", so a name must contain no "+" to be read back whole.
        if (settingsScript.isMobileBuild) {
            string content = string.Empty;
            foreach (string state in objectStates.Keys) {
                bool onOffOther;
                objectStates.TryGetValue(state, out onOffOther);
                if (onOffOther) {
                    content += "+1" + state;
                } else {
                    content += "+0" + state;
                }
            }
            File.WriteAllText(Application.persistentDataPath + "Saves/os.txt", content);
        } else if (settingsScript.isOSXBuild) {
            string content = string.Empty;
            foreach (string state in objectStates.Keys) {
                bool onOffOther;
                objectStates.TryGetValue(state, out onOffOther);
                if (onOffOther) {
                    content += "+1" + state;
                } else {
                    content += "+0" + state;
                }
            }
            File.WriteAllText("Saves/os.txt", content);
        } else {
            string content = string.Empty;
            foreach (string state in objectStates.Keys) {
                bool onOffOther;
                objectStates.TryGetValue(state, out onOffOther);
                if (onOffOther) {
                    content += "+1" + state;
                } else {
                    content += "+0" + state;
                }
            }
            File.WriteAllText("Saves\\os.txt", content);
        }
    }

    /// <summary>
    /// Empties the dictionary and blanks os.txt if that file exists. It does not create os.txt when
    /// it is absent.
    /// </summary>
    void ClearObjectStates () {
        objectStates.Clear();
        if (settingsScript.isMobileBuild) {
            if (File.Exists(Application.persistentDataPath + "Saves/os.txt")) {
                File.WriteAllText(Application.persistentDataPath + "Saves/os.txt", string.Empty);
            }
        } else if (settingsScript.isOSXBuild) {
            if (File.Exists("Saves/os.txt")) {
                File.WriteAllText("Saves/os.txt", string.Empty);
            }
        } else {
            if (File.Exists("Saves\\os.txt")) {
                File.WriteAllText("Saves\\os.txt", string.Empty);
            }
        }
    }

    /// <summary>
    /// Returns the game to a new-game state. Deleting hs.txt sets hasSaveFile to false, and object
    /// states, known facts, inventory, tasks, puzzle, essential items and companion are cleared.
    /// Money is set to 20 and the start quests are added.
    /// </summary>
    public void ResetSave () {
        if (inventoryScript == null || knownFacts == null || questLog == null || essentialItems == null || dialogScript == null) {
            FindScripts();
        }

        SetHasSaveFile(false);

        ClearObjectStates();
        knownFacts.ClearKnownFacts();
        inventoryScript.ClearInventory();
        inventoryScript.SetExactMoney(20);
        questLog.ClearTaskLog();
        questLog.SetStartQuests();
        puzzleScript.RemovePuzzle();
        essentialItems.ClearEssentialItems();
        companionTracker.RemoveCompanion();
        // The dia and conven folders keep existing, but the files directly inside them are
        // deleted, so the exists-checks then report no dialog or container save for those tags.
        // Files such as kf.txt and it.txt are not rewritten here; they keep their content until
        // the next SaveState replaces it.
        string diaSaveFolder = string.Empty;
        string convenSaveFolder = string.Empty;
        if (settingsScript.isMobileBuild) {
            diaSaveFolder = Application.persistentDataPath + "Saves/dia/";
            convenSaveFolder = Application.persistentDataPath + "Saves/conven/";
        } else if (settingsScript.isOSXBuild) {
            diaSaveFolder = "Saves/dia/";
            convenSaveFolder = "Saves/conven/";
        } else {
            diaSaveFolder = "Saves\\dia\\";
            convenSaveFolder = "Saves\\conven\\";
        }
        if (Directory.Exists(diaSaveFolder)) {
            DirectoryInfo diaFolder = new DirectoryInfo(diaSaveFolder);
            foreach(FileInfo thisFile in diaFolder.GetFiles()) {
                thisFile.Delete();
            }
        }
        if (Directory.Exists(convenSaveFolder)) {
            DirectoryInfo convenFolder = new DirectoryInfo(convenSaveFolder);
            foreach(FileInfo thisFile in convenFolder.GetFiles()) {
                thisFile.Delete();
            }
        }
        // Destroy removes each SpeechTracker component, not the GameObject that carries it. Unity
        // applies the removal at the end of the current frame.
        SpeechTracker[] trackers = FindObjectsOfType<SpeechTracker>();
        foreach(SpeechTracker tracker in trackers) {
            Destroy(tracker);
        }
        dialogScript.DestroyCurrentDialog();
    }

    /// <summary>
    /// Writes a full save. It creates the hs.txt marker, records the scene and player position,
    /// then rewrites the list files, the single-value files and the essential items, and plays the
    /// save animation. Each list file is first emptied and then grown one entry at a time: it is
    /// read back and written again with the entry appended. The result is the entries joined with
    /// no separator, and the loaders split them again by fixed width.
    /// </summary>
    public void SaveState () {
        isSaving = true;
        SetHasSaveFile(true);
        activeScene = SceneManager.GetActiveScene().name;

        if (inventoryScript == null || knownFacts == null || questLog == null || essentialItems == null || dialogScript == null || companionTracker == null) {
            // This check also covers companionTracker, because pe.txt below reads its current
            // companion.
            FindScripts();
        }

        // SaveLocation writes the current playerPosition fields to ps.txt. It skips the write in
        // menu scenes, while a load is moving the character, or when X or Z is exactly 0.
        moveScript.GetPlayerLocation();
        SaveLocation();

        if (settingsScript.isMobileBuild) {
            File.WriteAllText(Application.persistentDataPath + "Saves/kf.txt", string.Empty);
            // kf.txt holds the known facts end to end. LoadKnownFacts splits them back into slices
            // of three or seven characters.
            foreach (string knownFact in knownFacts.knownFacts) {
                string oldText = File.ReadAllText(Application.persistentDataPath + "Saves/kf.txt");
                File.WriteAllText(Application.persistentDataPath + "Saves/kf.txt", oldText + knownFact);
            }
            File.WriteAllText(Application.persistentDataPath + "Saves/it.txt", string.Empty);
            // it.txt holds each item id padded to three characters, with null written as three
            // spaces, then "-", then each stack count followed by "+". For example items ["ab",
            // null] with stacks [1, 12] give "ab    -1+12+".
            foreach (string item in inventoryScript.currentInventoryItems) {
                string oldText = File.ReadAllText(Application.persistentDataPath + "Saves/it.txt");
                File.WriteAllText(Application.persistentDataPath + "Saves/it.txt", oldText + (item ?? string.Empty).PadRight(3));
            }
            string oldItemText = File.ReadAllText(Application.persistentDataPath + "Saves/it.txt");
            File.WriteAllText(Application.persistentDataPath + "Saves/it.txt", oldItemText + "-");
            foreach (int stack in inventoryScript.currentItemStacks) {
                string oldNumberText = File.ReadAllText(Application.persistentDataPath + "Saves/it.txt");
                File.WriteAllText(Application.persistentDataPath + "Saves/it.txt", oldNumberText + stack.ToString() + "+");
            }
            File.WriteAllText(Application.persistentDataPath + "Saves/ke.txt", string.Empty);
            // ke.txt holds the keys end to end. LoadInventoryItems reads them back in
            // three-character slices into currentKeys.
            foreach (string key in inventoryScript.currentKeys) {
                string oldKeyText = File.ReadAllText(Application.persistentDataPath + "Saves/ke.txt");
                File.WriteAllText(Application.persistentDataPath + "Saves/ke.txt", oldKeyText + key);
            }
            File.WriteAllText(Application.persistentDataPath + "Saves/ct.txt", string.Empty);
            // ct.txt and ft.txt hold the current and finished task ids end to end. Both are read
            // back in three-character slices.
            foreach (string task in questLog.currentQuests) {
                string oldText = File.ReadAllText(Application.persistentDataPath + "Saves/ct.txt");
                File.WriteAllText(Application.persistentDataPath + "Saves/ct.txt", oldText + task);
            }
            File.WriteAllText(Application.persistentDataPath + "Saves/ft.txt", string.Empty);
            foreach (string task in questLog.doneQuests) {
                string oldText = File.ReadAllText(Application.persistentDataPath + "Saves/ft.txt");
                File.WriteAllText(Application.persistentDataPath + "Saves/ft.txt", oldText + task);
            }
            // The outfit, money, scene, both notes and the companion are each written as the whole
            // content of their own file.
            File.WriteAllText(Application.persistentDataPath + "Saves/po.txt", inventoryScript.equippedOutfit); 
            File.WriteAllText(Application.persistentDataPath + "Saves/mo.txt", inventoryScript.totalMoney.ToString());  
            File.WriteAllText(Application.persistentDataPath + "Saves/sc.txt", activeScene);  
            // ev.txt joins two counts as text, so 3 evidence and 2 tidy give "32". LoadSave reads
            // exactly one digit for each count, so each count survives a save and load only while
            // it is between 0 and 9.
            File.WriteAllText(Application.persistentDataPath + "Saves/ev.txt", questLog.noofevidence.ToString() + questLog.nooftidy.ToString());  
            File.WriteAllText(Application.persistentDataPath + "Saves/nl.txt", questLog.freeformNoteLeft);
            File.WriteAllText(Application.persistentDataPath + "Saves/nr.txt", questLog.freeformNoteRight);
            File.WriteAllText(Application.persistentDataPath + "Saves/pe.txt", companionTracker.currentCompanion);
        } else if (settingsScript.isOSXBuild) {
            File.WriteAllText("Saves/kf.txt", string.Empty);
            foreach (string knownFact in knownFacts.knownFacts) {
                string oldText = File.ReadAllText("Saves/kf.txt");
                File.WriteAllText("Saves/kf.txt", oldText + knownFact);
            }
            File.WriteAllText("Saves/it.txt", string.Empty);
            foreach (string item in inventoryScript.currentInventoryItems) {
                string oldText = File.ReadAllText("Saves/it.txt");
                File.WriteAllText("Saves/it.txt", oldText + (item ?? string.Empty).PadRight(3));
            }
            string oldItemText = File.ReadAllText("Saves/it.txt");
            File.WriteAllText("Saves/it.txt", oldItemText + "-");
            foreach (int stack in inventoryScript.currentItemStacks) {
                string oldNumberText = File.ReadAllText("Saves/it.txt");
                File.WriteAllText("Saves/it.txt", oldNumberText + stack.ToString() + "+");
            }
            File.WriteAllText("Saves/ke.txt", string.Empty);
            foreach (string key in inventoryScript.currentKeys) {
                string oldKeyText = File.ReadAllText("Saves/ke.txt");
                File.WriteAllText("Saves/ke.txt", oldKeyText + key);
            }
            File.WriteAllText("Saves/ct.txt", string.Empty);
            foreach (string task in questLog.currentQuests) {
                string oldText = File.ReadAllText("Saves/ct.txt");
                File.WriteAllText("Saves/ct.txt", oldText + task);
            }
            File.WriteAllText("Saves/ft.txt", string.Empty);
            foreach (string task in questLog.doneQuests) {
                string oldText = File.ReadAllText("Saves/ft.txt");
                File.WriteAllText("Saves/ft.txt", oldText + task);
            }
            File.WriteAllText("Saves/po.txt", inventoryScript.equippedOutfit); 
            File.WriteAllText("Saves/mo.txt", inventoryScript.totalMoney.ToString());  
            File.WriteAllText("Saves/sc.txt", activeScene);  
            File.WriteAllText("Saves/ev.txt", questLog.noofevidence.ToString() + questLog.nooftidy.ToString());  
            File.WriteAllText("Saves/nl.txt", questLog.freeformNoteLeft);
            File.WriteAllText("Saves/nr.txt", questLog.freeformNoteRight);
            File.WriteAllText("Saves/pe.txt", companionTracker.currentCompanion);
        } else {
            File.WriteAllText("Saves\\kf.txt", string.Empty);
            foreach (string knownFact in knownFacts.knownFacts) {
                string oldText = File.ReadAllText("Saves\\kf.txt");
                File.WriteAllText("Saves\\kf.txt", oldText + knownFact);
            }
            File.WriteAllText("Saves\\it.txt", string.Empty);
            foreach (string item in inventoryScript.currentInventoryItems) {
                string oldText = File.ReadAllText("Saves\\it.txt");
                File.WriteAllText("Saves\\it.txt", oldText + (item ?? string.Empty).PadRight(3));
            }
            string oldItemText = File.ReadAllText("Saves\\it.txt");
            File.WriteAllText("Saves\\it.txt", oldItemText + "-");
            foreach (int stack in inventoryScript.currentItemStacks) {
                string oldNumberText = File.ReadAllText("Saves\\it.txt");
                File.WriteAllText("Saves\\it.txt", oldNumberText + stack.ToString() + "+");
            }
            File.WriteAllText("Saves\\ke.txt", string.Empty);
            foreach (string key in inventoryScript.currentKeys) {
                string oldKeyText = File.ReadAllText("Saves\\ke.txt");
                File.WriteAllText("Saves\\ke.txt", oldKeyText + key);
            }
            File.WriteAllText("Saves\\ct.txt", string.Empty);
            foreach (string task in questLog.currentQuests) {
                string oldText = File.ReadAllText("Saves\\ct.txt");
                File.WriteAllText("Saves\\ct.txt", oldText + task);
            }
            File.WriteAllText("Saves\\ft.txt", string.Empty);
            foreach (string task in questLog.doneQuests) {
                string oldText = File.ReadAllText("Saves\\ft.txt");
                File.WriteAllText("Saves\\ft.txt", oldText + task);
            }
            File.WriteAllText("Saves\\po.txt", inventoryScript.equippedOutfit); 
            File.WriteAllText("Saves\\mo.txt", inventoryScript.totalMoney.ToString());  
            File.WriteAllText("Saves\\sc.txt", activeScene);  
            File.WriteAllText("Saves\\ev.txt", questLog.noofevidence.ToString() + questLog.nooftidy.ToString());  
            File.WriteAllText("Saves\\nl.txt", questLog.freeformNoteLeft);
            File.WriteAllText("Saves\\nr.txt", questLog.freeformNoteRight);
            File.WriteAllText("Saves\\pe.txt", companionTracker.currentCompanion);
        }
        
        // Essential items go to ei.txt after the main files. The animation starts only after all
        // writes, so it plays only if none of them threw.
        SaveEssentialItems();
        if (guiScript == null) {
            FindScripts();
        }
        guiScript.saveGameAnimator.Play("saving_game");
        isSaving = false;
    }

    /// <summary>
    /// Replaces lo.txt with the whole log passed in. LoadInteractionLog later splits that text on
    /// "\n".
    /// </summary>
    public void SaveInteractionLog (string fullLog) {
        if (settingsScript.isMobileBuild) {
            File.WriteAllText(Application.persistentDataPath + "Saves/lo.txt", fullLog);
        } else if (settingsScript.isOSXBuild) {
            File.WriteAllText("Saves/lo.txt", fullLog);
        } else {
            File.WriteAllText("Saves\\lo.txt", fullLog);
        }
    }

    /// <summary>
    /// Writes ps.txt as "X+Y+Z+" only when no load move is pending, the scene is not main-menu,
    /// intro-cinematic, loading-screen or credits, and neither X nor Z is exactly 0. In every other
    /// case the previous ps.txt stays. For X=1.5, Y=0 and Z=-3 the file reads "1.5+0+-3+", using
    /// the decimal separator of the current culture.
    /// </summary>
    void SaveLocation () {
        if (!movingCharacterOnLoad) {
            if (SceneManager.GetActiveScene().name != "main-menu") {
                if (SceneManager.GetActiveScene().name != "intro-cinematic") {
                    if (SceneManager.GetActiveScene().name != "loading-screen") {
                        if (SceneManager.GetActiveScene().name != "credits") {
                            if (playerPositionX != 0 && playerPositionZ != 0) {
                                if (settingsScript.isMobileBuild) {
                                    File.WriteAllText(Application.persistentDataPath + "Saves/ps.txt", playerPositionX + "+" + playerPositionY + "+" + playerPositionZ + "+");
                                } else if (settingsScript.isOSXBuild) {
                                    File.WriteAllText("Saves/ps.txt", playerPositionX + "+" + playerPositionY + "+" + playerPositionZ + "+");
                                } else {
                                    File.WriteAllText("Saves\\ps.txt", playerPositionX + "+" + playerPositionY + "+" + playerPositionZ + "+");
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stores a container's content in conven/&lt;name&gt;.txt, replacing anything written there
    /// before. It then runs a full SaveState, so each container save also rewrites every main file,
    /// sets the hs.txt marker and plays the save animation.
    /// </summary>
    public void SaveContainerVendor (string whichContainer, string containerContent) {
        if (settingsScript.isMobileBuild) {
            if (!File.Exists(Application.persistentDataPath + "Saves/conven/" + whichContainer + ".txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/conven/" + whichContainer + ".txt")){}  
            }
            File.WriteAllText(Application.persistentDataPath + "Saves/conven/" + whichContainer + ".txt", containerContent);
        } else if (settingsScript.isOSXBuild) {
            if (!File.Exists("Saves/conven/" + whichContainer + ".txt")) {
                using (File.CreateText("Saves/conven/" + whichContainer + ".txt")){}  
            }
            File.WriteAllText("Saves/conven/" + whichContainer + ".txt", containerContent);
        } else {
            if (!File.Exists("Saves\\conven\\" + whichContainer + ".txt")) {
                using (File.CreateText("Saves\\conven\\" + whichContainer + ".txt")){}  
            }
            File.WriteAllText("Saves\\conven\\" + whichContainer + ".txt", containerContent);
        }
        SaveState();
    }

    /// <summary>
    /// Rebuilds ei.txt as six letter-digit pairs in the fixed order J, B, K, M, O, W. The letters
    /// stand for journal, backpack, keychain, map, outfit and wallet, with "1" for owned and "0"
    /// otherwise. Owning only the journal and the map gives "J1B0K0M1O0W0".
    /// </summary>
    void SaveEssentialItems () {
        if (settingsScript.isMobileBuild) {
            File.WriteAllText(Application.persistentDataPath + "Saves/ei.txt", string.Empty);
            if (essentialItems.hasJournal) {
                string thisText = File.ReadAllText(Application.persistentDataPath + "Saves/ei.txt");
                File.WriteAllText(Application.persistentDataPath + "Saves/ei.txt", thisText + "J1");
            } else {
                string thisText = File.ReadAllText(Application.persistentDataPath + "Saves/ei.txt");
                File.WriteAllText(Application.persistentDataPath + "Saves/ei.txt", thisText + "J0");
            }
            if (essentialItems.hasBackpack) {
                string thisText = File.ReadAllText(Application.persistentDataPath + "Saves/ei.txt");
                File.WriteAllText(Application.persistentDataPath + "Saves/ei.txt", thisText + "B1");
            } else {
                string thisText = File.ReadAllText(Application.persistentDataPath + "Saves/ei.txt");
                File.WriteAllText(Application.persistentDataPath + "Saves/ei.txt", thisText + "B0");
            }
            if (essentialItems.hasKeychain) {
                string thisText = File.ReadAllText(Application.persistentDataPath + "Saves/ei.txt");
                File.WriteAllText(Application.persistentDataPath + "Saves/ei.txt", thisText + "K1");
            } else {
                string thisText = File.ReadAllText(Application.persistentDataPath + "Saves/ei.txt");
                File.WriteAllText(Application.persistentDataPath + "Saves/ei.txt", thisText + "K0");
            }
            if (essentialItems.hasMap) {
                string thisText = File.ReadAllText(Application.persistentDataPath + "Saves/ei.txt");
                File.WriteAllText(Application.persistentDataPath + "Saves/ei.txt", thisText + "M1");
            } else {
                string thisText = File.ReadAllText(Application.persistentDataPath + "Saves/ei.txt");
                File.WriteAllText(Application.persistentDataPath + "Saves/ei.txt", thisText + "M0");
            }
            if (essentialItems.hasOutfit) {
                string thisText = File.ReadAllText(Application.persistentDataPath + "Saves/ei.txt");
                File.WriteAllText(Application.persistentDataPath + "Saves/ei.txt", thisText + "O1");
            } else {
                string thisText = File.ReadAllText(Application.persistentDataPath + "Saves/ei.txt");
                File.WriteAllText(Application.persistentDataPath + "Saves/ei.txt", thisText + "O0");
            }
            if (essentialItems.hasWallet) {
                string thisText = File.ReadAllText(Application.persistentDataPath + "Saves/ei.txt");
                File.WriteAllText(Application.persistentDataPath + "Saves/ei.txt", thisText + "W1");
            } else {
                string thisText = File.ReadAllText(Application.persistentDataPath + "Saves/ei.txt");
                File.WriteAllText(Application.persistentDataPath + "Saves/ei.txt", thisText + "W0");
            }
        } else if (settingsScript.isOSXBuild) {
            File.WriteAllText("Saves/ei.txt", string.Empty);
            if (essentialItems.hasJournal) {
                string thisText = File.ReadAllText("Saves/ei.txt");
                File.WriteAllText("Saves/ei.txt", thisText + "J1");
            } else {
                string thisText = File.ReadAllText("Saves/ei.txt");
                File.WriteAllText("Saves/ei.txt", thisText + "J0");
            }
            if (essentialItems.hasBackpack) {
                string thisText = File.ReadAllText("Saves/ei.txt");
                File.WriteAllText("Saves/ei.txt", thisText + "B1");
            } else {
                string thisText = File.ReadAllText("Saves/ei.txt");
                File.WriteAllText("Saves/ei.txt", thisText + "B0");
            }
            if (essentialItems.hasKeychain) {
                string thisText = File.ReadAllText("Saves/ei.txt");
                File.WriteAllText("Saves/ei.txt", thisText + "K1");
            } else {
                string thisText = File.ReadAllText("Saves/ei.txt");
                File.WriteAllText("Saves/ei.txt", thisText + "K0");
            }
            if (essentialItems.hasMap) {
                string thisText = File.ReadAllText("Saves/ei.txt");
                File.WriteAllText("Saves/ei.txt", thisText + "M1");
            } else {
                string thisText = File.ReadAllText("Saves/ei.txt");
                File.WriteAllText("Saves/ei.txt", thisText + "M0");
            }
            if (essentialItems.hasOutfit) {
                string thisText = File.ReadAllText("Saves/ei.txt");
                File.WriteAllText("Saves/ei.txt", thisText + "O1");
            } else {
                string thisText = File.ReadAllText("Saves/ei.txt");
                File.WriteAllText("Saves/ei.txt", thisText + "O0");
            }
            if (essentialItems.hasWallet) {
                string thisText = File.ReadAllText("Saves/ei.txt");
                File.WriteAllText("Saves/ei.txt", thisText + "W1");
            } else {
                string thisText = File.ReadAllText("Saves/ei.txt");
                File.WriteAllText("Saves/ei.txt", thisText + "W0");
            }
        } else {
            File.WriteAllText("Saves\\ei.txt", string.Empty);
            if (essentialItems.hasJournal) {
                string thisText = File.ReadAllText("Saves\\ei.txt");
                File.WriteAllText("Saves\\ei.txt", thisText + "J1");
            } else {
                string thisText = File.ReadAllText("Saves\\ei.txt");
                File.WriteAllText("Saves\\ei.txt", thisText + "J0");
            }
            if (essentialItems.hasBackpack) {
                string thisText = File.ReadAllText("Saves\\ei.txt");
                File.WriteAllText("Saves\\ei.txt", thisText + "B1");
            } else {
                string thisText = File.ReadAllText("Saves\\ei.txt");
                File.WriteAllText("Saves\\ei.txt", thisText + "B0");
            }
            if (essentialItems.hasKeychain) {
                string thisText = File.ReadAllText("Saves\\ei.txt");
                File.WriteAllText("Saves\\ei.txt", thisText + "K1");
            } else {
                string thisText = File.ReadAllText("Saves\\ei.txt");
                File.WriteAllText("Saves\\ei.txt", thisText + "K0");
            }
            if (essentialItems.hasMap) {
                string thisText = File.ReadAllText("Saves\\ei.txt");
                File.WriteAllText("Saves\\ei.txt", thisText + "M1");
            } else {
                string thisText = File.ReadAllText("Saves\\ei.txt");
                File.WriteAllText("Saves\\ei.txt", thisText + "M0");
            }
            if (essentialItems.hasOutfit) {
                string thisText = File.ReadAllText("Saves\\ei.txt");
                File.WriteAllText("Saves\\ei.txt", thisText + "O1");
            } else {
                string thisText = File.ReadAllText("Saves\\ei.txt");
                File.WriteAllText("Saves\\ei.txt", thisText + "O0");
            }
            if (essentialItems.hasWallet) {
                string thisText = File.ReadAllText("Saves\\ei.txt");
                File.WriteAllText("Saves\\ei.txt", thisText + "W1");
            } else {
                string thisText = File.ReadAllText("Saves\\ei.txt");
                File.WriteAllText("Saves\\ei.txt", thisText + "W0");
            }
        }        
    }

    /// <summary>
    /// Stores one NPC's dialog state string in dia/&lt;npcTag&gt;.txt and then runs a full
    /// SaveState. The existence of that file is what DialogSaveExists and CheckHasSpokenToNPC test.
    /// </summary>
    public void SaveDialogueState (string npcTag, string statestring) {
        if (settingsScript.isMobileBuild) {
            if (!File.Exists(Application.persistentDataPath + "Saves/dia/" + npcTag + ".txt")) {
                using (File.CreateText(Application.persistentDataPath + "Saves/dia/" + npcTag + ".txt")){}  
            }
            File.WriteAllText(Application.persistentDataPath + "Saves/dia/" + npcTag + ".txt", statestring);
        } else if (settingsScript.isOSXBuild) {
            if (!File.Exists("Saves/dia/" + npcTag + ".txt")) {
                using (File.CreateText("Saves/dia/" + npcTag + ".txt")){}  
            }
            File.WriteAllText("Saves/dia/" + npcTag + ".txt", statestring);
        } else {
            if (!File.Exists("Saves\\dia\\" + npcTag + ".txt")) {
                using (File.CreateText("Saves\\dia\\" + npcTag + ".txt")){}  
            }
            File.WriteAllText("Saves\\dia\\" + npcTag + ".txt", statestring);
        }
        SaveState();
    }

    /// <summary>
    /// Current tasks, done tasks and notes load before the evidence counts are set and
    /// WriteCurrentTaskLog runs, so the log is written from the loaded data. LoadObjectStates
    /// rewrites os.txt while it loads. movingCharacterOnLoad is set last, which keeps SaveLocation
    /// from overwriting ps.txt while the flag stays true.
    /// </summary>
    public void LoadSave () {
        LoadCurrentTasks();
        LoadDoneTasks();
        LoadFreeformNotes();
        int noofEv, noofTi;
        // LoadSave expects ev.txt as SaveState writes it, at least two characters long.
        // Substring(1, 1) throws ArgumentOutOfRangeException on shorter text, and CreateSaveFiles
        // leaves ev.txt empty until the first SaveState.
        if (settingsScript.isMobileBuild) {
            activeScene = File.ReadAllText(Application.persistentDataPath + "Saves/sc.txt");
            int.TryParse(File.ReadAllText(Application.persistentDataPath + "Saves/ev.txt"), out noofEv);
            int.TryParse(File.ReadAllText(Application.persistentDataPath + "Saves/ev.txt").Substring( 0,1), out noofEv); 
            int.TryParse(File.ReadAllText(Application.persistentDataPath + "Saves/ev.txt").Substring( 1,1), out noofTi); 
        } else if (settingsScript.isOSXBuild) {
            activeScene = File.ReadAllText("Saves/sc.txt");
            int.TryParse(File.ReadAllText("Saves/ev.txt").Substring( 0,1), out noofEv); 
            int.TryParse(File.ReadAllText("Saves/ev.txt").Substring( 1,1), out noofTi); 
        } else {
            activeScene = File.ReadAllText("Saves\\sc.txt");
            int.TryParse(File.ReadAllText("Saves\\ev.txt").Substring( 0,1), out noofEv); 
            int.TryParse(File.ReadAllText("Saves\\ev.txt").Substring( 1,1), out noofTi); 
        }
        // A digit that fails to parse gives a count of 0.
        questLog.noofevidence = noofEv;
        questLog.nooftidy = noofTi;
        questLog.WriteCurrentTaskLog();
        LoadPlayerPosition();
        LoadKnownFacts();
        LoadInventoryItems();
        LoadEssentialItems();
        LoadOutfits();
        LoadMoney();
        LoadObjectStates();
        LoadCompanion();
        LoadInteractionLog();
        movingCharacterOnLoad = true;
    }

    void LoadInteractionLog () {
        string thisText = string.Empty;
        if (settingsScript.isMobileBuild) {
            thisText = File.ReadAllText(Application.persistentDataPath + "Saves/lo.txt");
        } else if (settingsScript.isOSXBuild) {
            thisText = File.ReadAllText("Saves/lo.txt");
        } else {
            thisText = File.ReadAllText("Saves\\lo.txt");
        }
        int i = 0;
        string thisString = string.Empty;
        // lo.txt is split on "\n" into log entries, and the text after the final newline is the last one.
        for (i = 0; i < thisText.Length; i++) {
            if (thisText.Substring(i,1) == "\n") {
                questLog.AddToLog(thisString);
                thisString = string.Empty;
            } else {
                thisString += thisText.Substring(i,1);
            }
        }
        // The text after the last newline is added even when it is empty, so a file that ends in
        // "\n", or an empty file, adds one empty entry.
        questLog.AddToLog(thisString);
    }

    /// <summary>
    /// Reads ps.txt in the "X+Y+Z+" form that SaveLocation writes.
    /// </summary>
    void LoadPlayerPosition () {
        string thisText = string.Empty;
        if (settingsScript.isMobileBuild) {
            thisText = File.ReadAllText(Application.persistentDataPath + "Saves/ps.txt");
        } else if (settingsScript.isOSXBuild) {
            thisText = File.ReadAllText("Saves/ps.txt");
        } else {
            thisText = File.ReadAllText("Saves\\ps.txt");
        }
        // The three coordinates start at the marker value 9999999, and each "+" fills the first
        // coordinate still holding it. So "1.5+0+-3+" gives X 1.5, Y 0 and Z -3. Text after the
        // last "+" is ignored, a part that fails to parse gives 0, and an empty file leaves all
        // three at 9999999.
        playerPositionX = 9999999;
        playerPositionY = 9999999;
        playerPositionZ = 9999999;
        int i = 0;
        string thisString = string.Empty;
        float tryParsedFloat = 0;
        for (i = 0; i < thisText.Length; i++) {
            if (thisText.Substring(i,1) == "+") {
                    float.TryParse(thisString, out tryParsedFloat);
                    if (playerPositionX == 9999999) {
                        playerPositionX = tryParsedFloat;
                    } else if (playerPositionY == 9999999) {
                        playerPositionY = tryParsedFloat;
                    } else if (playerPositionZ == 9999999) {
                        playerPositionZ = tryParsedFloat;
                    }
                    thisString = string.Empty;
            } else {
                thisString += thisText.Substring(i,1);
            }
        }
    }

    /// <summary>
    /// Returns true when a dialog file for npcTag exists. The third clause applies to every build
    /// that is not mobile, OSX included.
    /// </summary>
    public bool DialogSaveExists (string npcTag) {
        if (
            (settingsScript.isMobileBuild && File.Exists(Application.persistentDataPath + "Saves/dia/" + npcTag + ".txt")) 
            || 
            (settingsScript.isOSXBuild && File.Exists("Saves/dia/" + npcTag + ".txt"))
            ||
            (!settingsScript.isMobileBuild && File.Exists("Saves\\dia\\" + npcTag + ".txt"))
        ) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// File.ReadAllText throws FileNotFoundException when the file is missing, so check
    /// DialogSaveExists before calling this.
    /// </summary>
    public string LoadDialogState (string npcTag) {
        if (settingsScript.isMobileBuild) {
            return File.ReadAllText(Application.persistentDataPath + "Saves/dia/" + npcTag + ".txt");
        } else if (settingsScript.isOSXBuild) {
            return File.ReadAllText("Saves/dia/" + npcTag + ".txt");
        } else {
            return File.ReadAllText("Saves\\dia\\" + npcTag + ".txt");
        }
    }

    /// <summary>
    /// Runs the same test as DialogSaveExists, but against the conven folder.
    /// </summary>
    public bool ContainerSaveExists (string whichContainer) {
        if (
            (settingsScript.isMobileBuild && File.Exists(Application.persistentDataPath + "Saves/conven/" + whichContainer + ".txt")) 
            || 
            (settingsScript.isOSXBuild && File.Exists("Saves/conven/" + whichContainer + ".txt"))
            ||
            (!settingsScript.isMobileBuild && File.Exists("Saves\\conven\\" + whichContainer + ".txt"))
        ) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Reads the file the same way LoadDialogState does, so check ContainerSaveExists first.
    /// </summary>
    public string LoadContainerContent (string whichContainer) {
        if (settingsScript.isMobileBuild) {
            return File.ReadAllText(Application.persistentDataPath + "Saves/conven/" + whichContainer + ".txt");
        } else if (settingsScript.isOSXBuild) {
            return File.ReadAllText("Saves/conven/" + whichContainer + ".txt");
        } else {
            return File.ReadAllText("Saves\\conven\\" + whichContainer + ".txt");
        }
    }

    /// <summary>
    /// Splits kf.txt into facts, most of them three characters long.
    /// </summary>
    void LoadKnownFacts () {
        string thisText = string.Empty;
        if (settingsScript.isMobileBuild) {
            thisText = File.ReadAllText(Application.persistentDataPath + "Saves/kf.txt");
        } else if (settingsScript.isOSXBuild) {
            thisText = File.ReadAllText("Saves/kf.txt");
        } else {
            thisText = File.ReadAllText("Saves\\kf.txt");
        }
        int i = 0;
        // The facts are cleared first, so the file replaces the current list rather than adding to
        // it.
        knownFacts.ClearKnownFacts();
        // The loop stops when fewer than three characters remain, so one or two trailing
        // characters are dropped. A slice starting with "\n", "!" or "?" is skipped whole. "com",
        // "npc" or "key" followed by "_" is added as one seven-character fact, and skipped when no
        // "_" follows. "name" is skipped as four characters, and any other slice is added as it
        // is. For example "abcnpc_xyzname" yields "abc" and "npc_xyz".
        while (i <= thisText.Length - 3) {
            if (thisText.Substring(i, 1) == "\n" || thisText.Substring(i, 1) == "!"|| thisText.Substring(i, 1) == "?" || thisText.Substring(i, 2) == "\n" || thisText.Substring(i, 2) == "!"|| thisText.Substring(i, 2) == "?" || thisText.Substring(i, 3) == "\n" || thisText.Substring(i, 3) == "!"|| thisText.Substring(i, 3) == "?") {
                i = i + 3;
            } else if (
                (thisText.Substring(i, 3) == "com" && thisText.Substring(4, 1) != null) 
                || 
                (thisText.Substring(i, 3) == "npc" && thisText.Substring(4, 1) != null)
                ||
                (thisText.Substring(i, 3) == "key" && thisText.Substring(4, 1) != null)
            ) {
                if (thisText.Substring(i + 3, 1) == "_") {
                    knownFacts.knownFacts.Add(thisText.Substring(i, 7));
                    i = i + 7;
                } else {
                    i = i + 3;
                }
            } else if (thisText.Substring(i, 3) == "nam" && i + 3 < thisText.Length && thisText.Substring(i + 3, 1) == "e") {
                i = i + 4;
            } else {
                knownFacts.knownFacts.Add(thisText.Substring(i, 3));
                i = i + 3;
            }
        }
    }

    void LoadInventoryItems () {
        string thisText = string.Empty;
        if (settingsScript.isMobileBuild) {
            thisText = File.ReadAllText(Application.persistentDataPath + "Saves/it.txt");
        } else if (settingsScript.isOSXBuild) {
            thisText = File.ReadAllText("Saves/it.txt");
        } else {
            thisText = File.ReadAllText("Saves\\it.txt");
        }
        // The inventory arrays are filled by index from 0, so they need at least as many slots as
        // the file has entries. ClearInventory runs first, so slots the file does not reach keep
        // whatever ClearInventory leaves in them.
        int i = 0;
        int j = 0;
        inventoryScript.ClearInventory();
        int stackJ = 0;
        int stackInt;
        bool isStacks = false;
        // it.txt holds fixed three-character item ids written end to end (an empty slot as three
        // spaces), then a single "-", then one stack count per slot, each followed by "+". For
        // example "abcdef-1+12+" loads items "abc" and "def" with stacks 1 and 12.
        while (i < thisText.Length) {
            if (thisText.Substring(i, 1) == "-") {
                isStacks = true;
                i++;
            }
            // In the stack part, a digit followed by "+" is a one-digit count and consumes two
            // characters. Otherwise two digits are read and three characters consumed, so counts
            // from 0 to 99 load. For example "-7+15+" gives 7 and then 15.
            if (isStacks) {
                if (i < thisText.Length) {
                    if (thisText.Substring(i + 1, 1) == "+") {
                        int.TryParse(thisText.Substring(i, 1), out stackInt);
                        inventoryScript.currentItemStacks[stackJ] = stackInt;
                        i = i + 2;
                        stackJ++;
                    } else if (i < thisText.Length - 1) {
                        int.TryParse(thisText.Substring(i, 2), out stackInt);
                        inventoryScript.currentItemStacks[stackJ] = stackInt;
                        i = i + 3;
                        stackJ++;
                    }
                } else {
                    break;
                }
            } else {
                // Trim turns an empty slot's three spaces into "" and strips the padding from ids
                // shorter than three characters.
                inventoryScript.currentInventoryItems[j] = thisText.Substring(i, 3).Trim();
                i = i + 3;
                j++;
            }
        }
        thisText = string.Empty;
        if (settingsScript.isMobileBuild) {
            thisText = File.ReadAllText(Application.persistentDataPath + "Saves/ke.txt");
        } else if (settingsScript.isOSXBuild) {
            thisText = File.ReadAllText("Saves/ke.txt");
        } else {
            thisText = File.ReadAllText("Saves\\ke.txt");
        }
        i = 0;
        j = 0;
        // Keys are read in three-character slices without Trim, so ke.txt must hold a multiple of
        // three characters.
        while (i < thisText.Length) {
            inventoryScript.currentKeys[j] = thisText.Substring(i, 3);
            i = i + 3;
            j++;
        }
    }

    void LoadCurrentTasks () {
        string thisText = string.Empty;
        if (settingsScript.isMobileBuild) {
            thisText = File.ReadAllText(Application.persistentDataPath + "Saves/ct.txt");
        } else if (settingsScript.isOSXBuild) {
            thisText = File.ReadAllText("Saves/ct.txt");
        } else {
            thisText = File.ReadAllText("Saves\\ct.txt");
        }
        // The current tasks come from ct.txt through RemoveNumber, which decides whether they
        // load.
        RemoveNumber(thisText);
    }

    /// <summary>
    /// Loads current tasks only when the text is non-null, non-empty and starts with a letter.
    /// Otherwise the quest log is left as it was. Substring(0, 1) of non-empty text gives a
    /// one-element array, so the letter test decides.
    /// </summary>
    void RemoveNumber (string whichString) {
        if (whichString != null) {
            if (whichString != string.Empty) {
                string thisString = whichString;
                char[] charArray = thisString.Substring(0, 1).ToCharArray();
                if (charArray.Length > 0)
                {
                    if (char.IsLetter(charArray[0])) {
                        LoadCurrentTasksNow(thisString);
                    }
                }
                else
                {
                    thisString = thisString.Substring(1, thisString.Length - 1);
                    RemoveNumber(thisString);
                }
            }
        }
    }

    /// <summary>
    /// Clears the task log and then adds each three-character slice. One or two trailing characters
    /// are dropped, so "abcdefg" gives "abc" and "def".
    /// </summary>
    void LoadCurrentTasksNow (string thisString) {
        int i = 0;
        int j = 0;
        questLog.ClearTaskLog();
        while (i < thisString.Length - 2) {
            questLog.currentQuests.Add(thisString.Substring(i, 3));
            i = i + 3;
            j++;
        }
    }

    /// <summary>
    /// Adds the done tasks to doneQuests in three-character slices, dropping a short tail.
    /// doneQuests is not cleared in this method.
    /// </summary>
    void LoadDoneTasks () {
        string thisText = string.Empty;
        if (settingsScript.isMobileBuild) {
            thisText = File.ReadAllText(Application.persistentDataPath + "Saves/ft.txt");
        } else if (settingsScript.isOSXBuild) {
            thisText = File.ReadAllText("Saves/ft.txt");
        } else {
            thisText = File.ReadAllText("Saves\\ft.txt");
        }
        int i = 0;
        int j = 0;
        while (i < thisText.Length - 2) {
            questLog.doneQuests.Add(thisText.Substring(i, 3));
            i = i + 3;
            j++;
        }
    }

    /// <summary>
    /// Each note is read whole, newlines included, and replaces the quest log's text.
    /// </summary>
    void LoadFreeformNotes() {
        if (settingsScript.isMobileBuild) {
            questLog.freeformNoteLeft = File.ReadAllText(Application.persistentDataPath + "Saves/nl.txt");
            questLog.freeformNoteRight = File.ReadAllText(Application.persistentDataPath + "Saves/nr.txt");
        } else if (settingsScript.isOSXBuild) {
            questLog.freeformNoteLeft = File.ReadAllText("Saves/nl.txt");
            questLog.freeformNoteRight = File.ReadAllText("Saves/nr.txt");
        } else {
            questLog.freeformNoteLeft = File.ReadAllText("Saves\\nl.txt");
            questLog.freeformNoteRight = File.ReadAllText("Saves\\nr.txt");
        }
    }

    /// <summary>
    /// Reads ei.txt in two-character steps. Each letter sets its flag to true when "1" follows and
    /// to false for any other character. Letters absent from the file keep the values
    /// ClearEssentialItems left. TurnOnOff runs once, after all pairs are read.
    /// </summary>
    void LoadEssentialItems () {
        string thisText = string.Empty;
        if (settingsScript.isMobileBuild) {
            thisText = File.ReadAllText(Application.persistentDataPath + "Saves/ei.txt");
        } else if (settingsScript.isOSXBuild) {
            thisText = File.ReadAllText("Saves/ei.txt");
        } else {
            thisText = File.ReadAllText("Saves\\ei.txt");
        }
        int i = 0;
        essentialItems.ClearEssentialItems();
        for (i = 0; i < thisText.Length; i = i + 2) {
            if (thisText.Substring(i, 1) == "J") {
                if (thisText.Substring(i + 1, 1) == "1") {
                    essentialItems.hasJournal = true;
                } else {
                    essentialItems.hasJournal = false;
                }
            } 
            if (thisText.Substring(i, 1) == "B") {
                if (thisText.Substring(i + 1, 1) == "1") {
                    essentialItems.hasBackpack = true;
                } else {
                    essentialItems.hasBackpack = false;
                }
            } 
            if (thisText.Substring(i, 1) == "K") {
                if (thisText.Substring(i + 1, 1) == "1") {
                    essentialItems.hasKeychain = true;
                } else {
                    essentialItems.hasKeychain = false;
                }
            } 
            if (thisText.Substring(i, 1) == "M") {
                if (thisText.Substring(i + 1, 1) == "1") {
                    essentialItems.hasMap = true;
                } else {
                    essentialItems.hasMap = false;
                }
            } 
            if (thisText.Substring(i, 1) == "O") {
                if (thisText.Substring(i + 1, 1) == "1") {
                    essentialItems.hasOutfit = true;
                } else {
                    essentialItems.hasOutfit = false;
                }
            } 
            if (thisText.Substring(i, 1) == "W") {
                if (thisText.Substring(i + 1, 1) == "1") {
                    essentialItems.hasWallet = true;
                } else {
                    essentialItems.hasWallet = false;
                }
            } 
        }
        essentialItems.TurnOnOff();
    }

   /// <summary>
   /// The same outfit string is stored in the inventory and passed to character customization, and
   /// then the clothes images are refreshed.
   /// </summary>
   void LoadOutfits () {
        string thisText = string.Empty;
        if (settingsScript.isMobileBuild) {
            thisText = File.ReadAllText(Application.persistentDataPath + "Saves/po.txt");
        } else if (settingsScript.isOSXBuild) {
            thisText = File.ReadAllText("Saves/po.txt");
        } else {
            thisText = File.ReadAllText("Saves\\po.txt");
        }
        inventoryScript.equippedOutfit = thisText;
        characterCustomization.SetInventoryClothes(thisText);
        inventoryScript.SetClothesImages();
   }

    /// <summary>
    /// vs.txt must hold at least two characters. The first digit goes to SetVsync and the second to
    /// SetHintLevel, and a digit that fails to parse gives 0.
    /// </summary>
    void LoadVsyncAndHints() {
        string thisText = string.Empty;
        int tryInt = 0;
        if (settingsScript.isMobileBuild) {
            thisText = File.ReadAllText(Application.persistentDataPath + "Saves/vs.txt");
        } else if (settingsScript.isOSXBuild) {
            thisText = File.ReadAllText("Saves/vs.txt");
        } else {
            thisText = File.ReadAllText("Saves\\vs.txt");
        }
        int.TryParse(thisText.Substring(0, 1), out tryInt);
        settingsScript.SetVsync(tryInt);

        int.TryParse(thisText.Substring(1, 1), out tryInt);
        settingsScript.SetHintLevel(tryInt);
    }

    /// <summary>
    /// Missing or unparsable text gives 0 money, unlike the 20 that ResetSave sets.
    /// </summary>
    void LoadMoney () {
        string thisText = string.Empty;
        int tryInt = 0;
        if (settingsScript.isMobileBuild) {
            thisText = File.ReadAllText(Application.persistentDataPath + "Saves/mo.txt");
        } else if (settingsScript.isOSXBuild) {
            thisText = File.ReadAllText("Saves/mo.txt");
        } else {
            thisText = File.ReadAllText("Saves\\mo.txt");
        }
        int.TryParse(thisText, out tryInt);
        inventoryScript.SetExactMoney(tryInt);
    }

    /// <summary>
    /// Rebuilds objectStates from os.txt in the form SaveObjectState writes. Index 1 holds the
    /// first flag and characters from index 2 build the name. Each later "+" stores the name so far
    /// with its flag and reads the next flag just after it. The extra step past that flag keeps it
    /// out of the next name. "+1door+0lamp" stores door as true and lamp as false.
    /// </summary>
    void LoadObjectStates () {
        string thisText = string.Empty;
        if (settingsScript.isMobileBuild) {
            thisText = File.ReadAllText(Application.persistentDataPath + "Saves/os.txt");
        } else if (settingsScript.isOSXBuild) {
            thisText = File.ReadAllText("Saves/os.txt");
        } else {
            thisText = File.ReadAllText("Saves\\os.txt");
        }
        int i = 0;
        bool onOff = false;
        string objectString = string.Empty;
        // ClearObjectStates blanks os.txt first, and each SaveObjectState below writes the file
        // again from the dictionary. So os.txt ends with the same entries, in the dictionary's
        // order.
        ClearObjectStates();
        for (i = 0; i < thisText.Length; i++) {
            if (thisText.Substring(i, 1) == "+" && i != 0) {
                SaveObjectState(objectString, onOff);
                if (i < thisText.Length - 1) {
                    if (thisText.Substring(i + 1, 1) == "0") {
                        onOff = false;
                    } else {
                        onOff = true;
                    }
                }
                objectString = string.Empty;
                i = i + 1;
            } else if (i == 1) {
                if (thisText.Substring(i, 1) == "0") {
                    onOff = false;
                } else {
                    onOff = true;
                }
            }else if (i > 1) {
                objectString += thisText.Substring(i, 1);
            }
        }
        // The last entry has no closing "+", so it is stored after the loop. For an empty file
        // this stores the empty name as false. CheckObjectState then applies every entry to the
        // scene.
        SaveObjectState(objectString, onOff);
        CheckObjectState();
    }

    /// <summary>
    /// The volumes are read from v1 (master), v2 (music), v3 (sfx) and v4 (ambience), as
    /// CreateSaveFiles and the Save*Volume methods pair them, and passed to LoadAudioVolumes in
    /// that order. A value that fails to parse gives 0.
    /// </summary>
    public void LoadVolumes () {
        string thisText = string.Empty;
        float volume1 = 0;
        float volume2 = 0;
        float volume3 = 0;
        float volume4 = 0;
        if (settingsScript.isMobileBuild) {
            thisText = File.ReadAllText(Application.persistentDataPath + "Saves/v1.txt");
        } else if (settingsScript.isOSXBuild) {
            thisText = File.ReadAllText("Saves/v1.txt");
        } else {
            thisText = File.ReadAllText("Saves\\v1.txt");
        }
        float.TryParse(thisText, out volume1);
        if (settingsScript.isMobileBuild) {
            thisText = File.ReadAllText(Application.persistentDataPath + "Saves/v2.txt");
        } else if (settingsScript.isOSXBuild) {
            thisText = File.ReadAllText("Saves/v2.txt");
        } else {
            thisText = File.ReadAllText("Saves\\v2.txt");
        }
        float.TryParse(thisText, out volume2);
        if (settingsScript.isMobileBuild) {
            thisText = File.ReadAllText(Application.persistentDataPath + "Saves/v3.txt");
        } else if (settingsScript.isOSXBuild) {
            thisText = File.ReadAllText("Saves/v3.txt");
        } else {
            thisText = File.ReadAllText("Saves\\v3.txt");
        }
        float.TryParse(thisText, out volume3);
        if (settingsScript.isMobileBuild) {
            thisText = File.ReadAllText(Application.persistentDataPath + "Saves/v4.txt");
        } else if (settingsScript.isOSXBuild) {
            thisText = File.ReadAllText("Saves/v4.txt");
        } else {
            thisText = File.ReadAllText("Saves\\v4.txt");
        }
        float.TryParse(thisText, out volume4);
        audioManager.LoadAudioVolumes(volume1, volume2, volume3, volume4);
        string textSaved;

        if (settingsScript.isMobileBuild) {
            textSaved = File.ReadAllText(Application.persistentDataPath + "Saves/tc.txt");
        } else if (settingsScript.isOSXBuild) {
            textSaved = File.ReadAllText("Saves/tc.txt");
        } else {
            textSaved = File.ReadAllText("Saves\\tc.txt");
        }
        // tc.txt must not be empty. A first character of "0" turns talking off, and any other
        // character turns it on.
        if (textSaved.Substring(0, 1) == "0") {
            settingsScript.SetCharactersShouldTalk(false);
        } else {
            settingsScript.SetCharactersShouldTalk(true);
        }
    }

    /// <summary>
    /// Reads km.txt and then co.txt, each a list of KeyCode names ended by "+", and assigns them by
    /// position. "J+I+LeftShift+Tab+Q+M+" sets journal J, inventory I, run LeftShift, reveal Tab,
    /// quicksave Q and map M. Text after the last "+" is ignored, and names past the last slot are
    /// parsed but not stored.
    /// </summary>
    public void LoadKeyBindings () {
        string keyBindings = string.Empty;
        // On mobile neither file is read. keyBindings stays empty and both parse loops run zero
        // times.
        if (settingsScript.isOSXBuild) {
            keyBindings = File.ReadAllText("Saves/km.txt");
        } else if (!settingsScript.isMobileBuild) {
            keyBindings = File.ReadAllText("Saves\\km.txt");
        }

        string keyString = string.Empty;
        int j = 0;
        int k = 0;
        for (j = 0; j < keyBindings.Length; j++) {
            if (keyBindings.Substring(j,1) == "+") {
                // Enum.Parse throws ArgumentException for a name that is not a KeyCode, including
                // the empty name that "++" produces.
                KeyCode thisKey = (KeyCode)System.Enum.Parse(typeof(KeyCode), keyString);
                if (k == 0) {
                    settingsScript.keyMouseJournalKey = thisKey;
                } else if (k == 1) {
                    settingsScript.keyMouseInventoryKey = thisKey;
                } else if (k == 2) {
                    settingsScript.keyMouseRunKey = thisKey;
                } else if (k == 3) {
                    settingsScript.keyMouseRevealKey = thisKey;
                } else if (k == 4) {
                    settingsScript.keyMouseQuicksaveKey = thisKey;
                } else if (k == 5) {
                    settingsScript.keyMouseMapKey = thisKey;
                }
                k++;
                keyString = string.Empty;
            } else {
                keyString += keyBindings.Substring(j, 1);
            }
        }

        if (settingsScript.isOSXBuild) {
            keyBindings = File.ReadAllText("Saves/co.txt");
        } else if (!settingsScript.isMobileBuild) {
            keyBindings = File.ReadAllText("Saves\\co.txt");
        }

        keyString = string.Empty;
        j = 0;
        k = 0;
        for (j = 0; j < keyBindings.Length; j++) {
            if (keyBindings.Substring(j,1) == "+") {
                KeyCode thisKey = (KeyCode)System.Enum.Parse(typeof(KeyCode), keyString);
                if (k == 0) {
                    settingsScript.consoleJournalKey = thisKey;
                } else if (k == 1) {
                    settingsScript.consoleInventoryKey = thisKey;
                } else if (k == 2) {
                    settingsScript.consoleRunKey = thisKey;
                } else if (k == 3) {
                    settingsScript.consoleRevealKey = thisKey;
                } else if (k == 4) {
                    settingsScript.consoleQuicksaveKey = thisKey;
                }
                k++;
                keyString = string.Empty;
            } else {
                keyString += keyBindings.Substring(j, 1);
            }
        }

        string miscBindings;
        if (settingsScript.isMobileBuild) {
            miscBindings = File.ReadAllText(Application.persistentDataPath + "Saves/tc.txt");
        } else if (settingsScript.isOSXBuild) {
            miscBindings = File.ReadAllText("Saves/tc.txt");
        } else {
            miscBindings = File.ReadAllText("Saves\\tc.txt");
        }

        // tc.txt's second character sets the click requirement, so the file needs at least two
        // characters. The third character, when present, sets camera one-to-one, and a file of
        // only two characters turns the camera mode off.
        if (miscBindings.Substring(1, 1) == "0") {
            settingsScript.SetClickRequiredInLoading(false);
        } else {
            settingsScript.SetClickRequiredInLoading(true);
        }

        if (miscBindings.Length > 2) {
            if (miscBindings.Substring(2, 1) == "0") {
                settingsScript.SetCameraOneToOne(false);
            } else {
                settingsScript.SetCameraOneToOne(true);
            }
        } else {
            settingsScript.SetCameraOneToOne(false);
        }
            
    }

    /// <summary>
    /// The content of pe.txt, possibly empty, becomes the current companion. SpawnCompanion runs as
    /// a coroutine started on this component, so it stops if this object is disabled or destroyed.
    /// </summary>
    void LoadCompanion () {
        if (companionTracker == null) {
            FindScripts();
        }
        if (settingsScript.isMobileBuild) {
            companionTracker.currentCompanion = File.ReadAllText(Application.persistentDataPath + "Saves/pe.txt");
        } else if (settingsScript.isOSXBuild) {
            companionTracker.currentCompanion = File.ReadAllText("Saves/pe.txt");
        } else {
            companionTracker.currentCompanion = File.ReadAllText("Saves\\pe.txt");
        }
        StartCoroutine(companionTracker.SpawnCompanion());
    }

    void LoadFontSizeAndClick () {
        string thisText = string.Empty;
        int tryInt = 0;
        if (settingsScript.isMobileBuild) {
            thisText = File.ReadAllText(Application.persistentDataPath + "Saves/fs.txt");
        } else if (settingsScript.isOSXBuild) {
            thisText = File.ReadAllText("Saves/fs.txt");
        } else {
            thisText = File.ReadAllText("Saves\\fs.txt");
        }
        // The first two characters are parsed as the font size, so the stored size should have
        // exactly two digits. A failed parse gives 0.
        int.TryParse(thisText.Substring(0, 2), out tryInt);
        settingsScript.fontSize = tryInt;

        // A third character of "0" means clickToWalkOff is true; any other third character sets it
        // to false.
        if (thisText.Substring(2, 1) == "0") {
            settingsScript.clickToWalkOff = true;
        } else {
            settingsScript.clickToWalkOff = false;
        }
    }

    /// <summary>
    /// hs.txt is an empty marker whose presence means a save exists. Setting the flag leaves an
    /// existing marker untouched, and clearing it skips the delete when the file is already gone.
    /// </summary>
    void SetHasSaveFile (bool onoff) {
        hasSaveFile = onoff;
        if (settingsScript == null) {
            FindScripts();
        }
        if (onoff) {
            if (settingsScript.isMobileBuild) {
                if (!File.Exists(Application.persistentDataPath + "Saves/hs.txt")) {
                    using (File.CreateText(Application.persistentDataPath + "Saves/hs.txt")){}  
                }
            } else if (settingsScript.isOSXBuild) {
                if (!File.Exists("Saves/hs.txt")) {
                    using (File.CreateText("Saves/hs.txt")){}  
                }
            } else {
                if (!File.Exists("Saves\\hs.txt")) {
                    using (File.CreateText("Saves\\hs.txt")){}  
                }
            }
        } else {
            if (settingsScript.isMobileBuild) {
                if (File.Exists(Application.persistentDataPath + "Saves/hs.txt")) {
                    File.Delete(Application.persistentDataPath + "Saves/hs.txt");
                }
            } else if (settingsScript.isOSXBuild) {
                if (File.Exists("Saves/hs.txt")) {
                    File.Delete("Saves/hs.txt");
                }
            } else {
                if (File.Exists("Saves\\hs.txt")) {
                    File.Delete("Saves\\hs.txt");
                }
            }
        }
    }

    /// <summary>
    /// hs.txt is checked before CreateSaveFiles runs, and CreateSaveFiles never creates it, so a
    /// fresh install reports no save.
    /// </summary>
    void CheckHasSaveFile () {
        if (
            (settingsScript.isMobileBuild && File.Exists(Application.persistentDataPath + "Saves/hs.txt")) 
            || 
            (settingsScript.isOSXBuild && File.Exists("Saves/hs.txt"))
            ||
            (!settingsScript.isMobileBuild && File.Exists("Saves\\hs.txt"))
        ) {
            hasSaveFile = true;
        } else {
            hasSaveFile = false;
        }
        if (SceneManager.GetActiveScene().name == "main-menu") {
            // On the main menu, the continue button is shown only when a save exists. The
            // FindObjectOfType call needs a MainMenuScript in that scene.
            FindObjectOfType<MainMenuScript>().continueButton.SetActive(hasSaveFile);
        }
        CreateSaveFiles();
    }

    /// <summary>
    /// Runs the same test as DialogSaveExists: a saved dialog file for npcTag counts as having
    /// spoken to that NPC.
    /// </summary>
    public bool CheckHasSpokenToNPC (string npcTag) {
        if (
            (settingsScript.isMobileBuild && File.Exists(Application.persistentDataPath + "Saves/dia/" + npcTag + ".txt")) 
            || 
            (settingsScript.isOSXBuild && File.Exists("Saves/dia/" + npcTag + ".txt"))
            ||
            (!settingsScript.isMobileBuild && File.Exists("Saves\\dia\\" + npcTag + ".txt"))
        ) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Writes masterVolume with float.ToString. LoadVolumes parses it back with float.TryParse, and
    /// both use the current culture.
    /// </summary>
    public void SaveMasterVolume () {
        if (audioManager == null) {
            FindScripts();
        }
        if (settingsScript.isMobileBuild) {
            File.WriteAllText(Application.persistentDataPath + "Saves/v1.txt", audioManager.masterVolume.ToString());
        } else if (settingsScript.isOSXBuild) {
            File.WriteAllText("Saves/v1.txt", audioManager.masterVolume.ToString());
        } else {
            File.WriteAllText("Saves\\v1.txt", audioManager.masterVolume.ToString());
        }
    }

    public void SaveMusicVolume () {
        if (audioManager == null) {
            FindScripts();
        }
        if (settingsScript.isMobileBuild) {
            File.WriteAllText(Application.persistentDataPath + "Saves/v2.txt", audioManager.musicVolume.ToString());
        } else if (settingsScript.isOSXBuild) {
            File.WriteAllText("Saves/v2.txt", audioManager.musicVolume.ToString());
        } else {
            File.WriteAllText("Saves\\v2.txt", audioManager.musicVolume.ToString());
        }
    }

    public void SaveSFXVolume () {
        if (audioManager == null) {
            FindScripts();
        }
        if (settingsScript.isMobileBuild) {
            File.WriteAllText(Application.persistentDataPath + "Saves/v3.txt", audioManager.sfxVolume.ToString());
        } else if (settingsScript.isOSXBuild) {
            File.WriteAllText("Saves/v3.txt", audioManager.sfxVolume.ToString());
        } else {
            File.WriteAllText("Saves\\v3.txt", audioManager.sfxVolume.ToString());
        }
    }

    public void SaveAmbienceVolume () {
        if (audioManager == null) {
            FindScripts();
        }
        if (settingsScript.isMobileBuild) {
            File.WriteAllText(Application.persistentDataPath + "Saves/v4.txt", audioManager.ambienceVolume.ToString());
        } else if (settingsScript.isOSXBuild) {
            File.WriteAllText("Saves/v4.txt", audioManager.ambienceVolume.ToString());
        } else {
            File.WriteAllText("Saves\\v4.txt", audioManager.ambienceVolume.ToString());
        }
    }

    /// <summary>
    /// Writes km.txt and co.txt in the slot order LoadKeyBindings reads. Mobile builds write
    /// nothing here.
    /// </summary>
    public void SaveKeyBindings () {
        if (settingsScript.isOSXBuild) {
            File.WriteAllText("Saves/km.txt", settingsScript.keyMouseJournalKey.ToString() + "+" + settingsScript.keyMouseInventoryKey.ToString() + "+" + settingsScript.keyMouseRunKey.ToString() + "+" + settingsScript.keyMouseRevealKey.ToString() + "+" + settingsScript.keyMouseQuicksaveKey.ToString() + "+" + settingsScript.keyMouseMapKey.ToString() + "+");
            File.WriteAllText("Saves/co.txt", settingsScript.consoleJournalKey.ToString() + "+" + settingsScript.consoleInventoryKey.ToString() + "+" + settingsScript.consoleRunKey.ToString() + "+" + settingsScript.consoleRevealKey.ToString() + "+" + settingsScript.consoleQuicksaveKey.ToString() + "+");
        } else if (!settingsScript.isMobileBuild) {
            File.WriteAllText("Saves\\km.txt", settingsScript.keyMouseJournalKey.ToString() + "+" + settingsScript.keyMouseInventoryKey.ToString() + "+" + settingsScript.keyMouseRunKey.ToString() + "+" + settingsScript.keyMouseRevealKey.ToString() + "+" + settingsScript.keyMouseQuicksaveKey.ToString() + "+" + settingsScript.keyMouseMapKey.ToString() + "+");
            File.WriteAllText("Saves\\co.txt", settingsScript.consoleJournalKey.ToString() + "+" + settingsScript.consoleInventoryKey.ToString() + "+" + settingsScript.consoleRunKey.ToString() + "+" + settingsScript.consoleRevealKey.ToString() + "+" + settingsScript.consoleQuicksaveKey.ToString() + "+");
        }
    }

    /// <summary>
    /// Writes tc.txt as three digits in the order talking, click required, camera, with "1" meaning
    /// on. Talking on, click off and camera on give "101".
    /// </summary>
    public void SaveTC () {
        string savedText = string.Empty;
        string savedClick = string.Empty;
        string savedAngle = string.Empty;

        if (settingsScript.charactersShouldTalk) {
            savedText = "1";
        } else {
            savedText = "0";
        }
        if (settingsScript.clickReqInLoading) {
            savedClick = "1";
        } else {
            savedClick = "0";
        }
        if (settingsScript.cameraOneToOne) {
            savedAngle = "1";
        } else {
            savedAngle = "0";
        }

        if (settingsScript.isMobileBuild) {
            File.WriteAllText(Application.persistentDataPath + "Saves/tc.txt", savedText + savedClick + savedAngle);
        } else if (settingsScript.isOSXBuild) {
            File.WriteAllText("Saves/tc.txt", savedText + savedClick + savedAngle);
        } else {
            File.WriteAllText("Saves\\tc.txt", savedText + savedClick + savedAngle);
        }
    }

    /// <summary>
    /// vsyncLevel and hintLevel are written back to back. LoadVsyncAndHints reads one character for
    /// each, so each value must be a single digit.
    /// </summary>
    public void SaveVsyncAndHints () {
        if (settingsScript.isMobileBuild) {
            File.WriteAllText(Application.persistentDataPath + "Saves/vs.txt", settingsScript.vsyncLevel + settingsScript.hintLevel.ToString());
        } else if (settingsScript.isOSXBuild) {
            File.WriteAllText("Saves/vs.txt", settingsScript.vsyncLevel + settingsScript.hintLevel.ToString());
        } else {
            File.WriteAllText("Saves\\vs.txt", settingsScript.vsyncLevel + settingsScript.hintLevel.ToString());
        }
    }

    /// <summary>
    /// The click digit is inverted: clickToWalkOff true writes "0". Font size 40 with
    /// clickToWalkOff false gives "401".
    /// </summary>
    public void SaveFontSizeAndClick () {
        string clickText = "1";
        if (settingsScript.clickToWalkOff) {
            clickText = "0";
        }
        if (settingsScript.isMobileBuild) {
            File.WriteAllText(Application.persistentDataPath + "Saves/fs.txt", settingsScript.fontSize.ToString() + clickText);
        } else if (settingsScript.isOSXBuild) {
            File.WriteAllText("Saves/fs.txt", settingsScript.fontSize.ToString() + clickText);
        } else {
            File.WriteAllText("Saves\\fs.txt", settingsScript.fontSize.ToString() + clickText);
        }
    }
}

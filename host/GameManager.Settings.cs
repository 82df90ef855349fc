// The settings menu (SettingsMenuScript): the main menu holds one, and the pause menu instantiates the
// prefab (GUIScript.settingsMenuPrefab). Its pages, toggles and sliders are wired to the handlers the
// script has for them; the texts that show a value follow the font size (tag fontSizeAffected).
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public static partial class GameManager
    {
        static partial void BuildSettings(GameObject gm, GameObject gui)
        {
            // SettingsMenu with a null parent leaves the panel at the root, so the result is kept
            // as the prefab the pause menu instantiates rather than being placed under this GUI.
            gm.GetComponent<GUIScript>().settingsMenuPrefab = SettingsMenu(null);
        }

        /// <summary>The settings menu, as a panel under the given parent (the main menu holds one).</summary>
        public static GameObject SettingsMenu(Transform parent)
        {
            GameObject g = Obj("SettingsMenu", parent);
            // Every button, toggle and slider below sends to this one script by method name, so a
            // handler renamed in SettingsMenuScript must be renamed in its string here too.
            SettingsMenuScript s = g.Add<SettingsMenuScript>();
            Btn(g.transform, "CloseSettings", s, "CloseSettings");

            // Closed gives back the page's transform for its children and writes the page object
            // into the script's field, here s.overview.
            Transform overview = Closed(g.transform, "Overview", out s.overview);
            Btn(overview, "General", s, "GeneralSettings");
            Btn(overview, "Audio", s, "AudioSettings");
            Btn(overview, "Video", s, "VideoSettings");
            Btn(overview, "Controls", s, "ControlSettings");

            Transform general = Closed(g.transform, "GeneralSettings", out s.generalSettings);
            // A range of 0 to 2 makes Slide turn on whole numbers (2 > 1), so the hint level can
            // only be 0, 1 or 2.
            s.hintSlider = Slide(general, "hintSlider", 0, 2, s, "SetHintLevel");
            s.hintNameText = Value(general, "hintNameText");
            s.clickInLoadingScreen = Tick(general, "clickInLoadingScreen", s, "SetClickInLoading");
            s.cameraOneToOne = Tick(general, "cameraOneToOne", s, "SetCameraOneToOne");
            s.clickToWalkOff = Tick(general, "clickToWalkOff", s, "SetClickToWalkOff");
            // Font sizes from 20 to 40 are whole steps; fontText is built with Value, so it is
            // tagged like the other value texts that follow the font size.
            s.fontSlider = Slide(general, "fontSlider", 20, 40, s, "SetFontSize");
            s.fontText = Value(general, "fontText");

            Transform audio = Closed(g.transform, "AudioSettings", out s.audioSettings);
            // A maximum of 1 is not above 1, so Slide leaves whole numbers off and each volume can
            // take any value in between, such as 0.35.
            s.masterAudioSlider = Slide(audio, "masterAudioSlider", 0, 1, s, "SetMasterVolume");
            s.musicAudioSlider = Slide(audio, "musicAudioSlider", 0, 1, s, "SetMusicVolume");
            s.sfxAudioSlider = Slide(audio, "sfxAudioSlider", 0, 1, s, "SetSFXVolume");
            s.ambienceAudioSlider = Slide(audio, "ambienceAudioSlider", 0, 1, s, "SetAmbienceVolume");
            s.characterSpeak = Tick(audio, "characterSpeak", s, "SetCharacterTalk");
            // Both language buttons call the same handler, and the bool picks the direction: false
            // for the previous language and true for the next.
            Btn(audio, "LanguagePrevious", s, "ChangeLanguage", false);
            s.currentLanguageText = Value(audio, "currentLanguageText");
            Btn(audio, "LanguageNext", s, "ChangeLanguage", true);

            Transform video = Closed(g.transform, "VideoSettings", out s.videoSettings);
            s.fullscreenToggle = Tick(video, "fullscreenToggle", s, "SetFullscreen");
            Btn(video, "ResolutionPrevious", s, "ChangeResolution", false);
            s.currentResolutionText = Value(video, "currentResolutionText");
            Btn(video, "ResolutionNext", s, "ChangeResolution", true);
            Btn(video, "ApplyResolution", s, "ApplyResolution");
            // The maximum comes from QualitySettings.names at build time, so the slider's value is
            // an index into the quality levels; with six names it runs over 0 to 5.
            s.qualitySlider = Slide(video, "qualitySlider", 0, QualitySettings.names.Length - 1, s, "QualityChange");
            s.qualityNameText = Value(video, "qualityNameText");
            // The label follows the drag and the level is set when it is let go; `slide` is both.
            s.vsyncSlider = Slide(video, "vsyncSlider", 0, 4, s, "SetVsyncText");
            // A second listener on the same slider, so every value change reaches both
            // SetVsyncText and VsyncChange.
            s.vsyncSlider.onValueChanged.AddPersistentListener(s, "VsyncChange");
            s.vsyncNameText = Value(video, "vsyncNameText");

            Transform control = Closed(g.transform, "ControlSettings", out s.controlSettings);
            Btn(control, "MouseKeyButton", s, "MouseKeyPanel");
            // Of the two panel buttons, only the controller one is kept in a field.
            s.controllerButton = Btn(control, "ControllerButton", s, "ControllerPanel").gameObject;
            // The key and pad panels sit inside the controls page, so they show only while that
            // page is active.
            Transform keys = Closed(control, "MouseKeySettings", out s.mouseKeySettings);
            // For "journal", KeyButton makes a button named JournalKey that calls
            // StartLookingForInputKey("journal"), and returns the text journalInputText under it.
            s.journalInputText = KeyButton(keys, s, "journal");
            s.inventoryInputText = KeyButton(keys, s, "inventory");
            s.mapInputText = KeyButton(keys, s, "map");
            s.runInputText = KeyButton(keys, s, "run");
            s.revealInputText = KeyButton(keys, s, "reveal");
            s.quicksaveInputText = KeyButton(keys, s, "quicksave");
            // The pad panel has only value texts and no buttons, and it has no map entry, so it
            // has five texts against the keyboard's six.
            Transform pad = Closed(control, "ControllerSettings", out s.controllerSettings);
            s.journalControllerInputText = Value(pad, "journalControllerInputText");
            s.inventoryControllerInputText = Value(pad, "inventoryControllerInputText");
            s.runControllerInputText = Value(pad, "runControllerInputText");
            s.revealControllerInputText = Value(pad, "revealControllerInputText");
            s.quicksaveControllerInputText = Value(pad, "quicksaveControllerInputText");
            // The reassign panel gets its text straight from the transform Closed returns; it
            // needs no field of its own beyond s.reassignPanel.
            Label(Closed(control, "ReassignPanel", out s.reassignPanel), "ReassignText", "Press the new key (Escape keeps the old one)");

            // The overview is left out of this loop: each of the four sub-pages gets its own Back
            // button, and every Back calls OpenSettings.
            foreach (GameObject page in new[] { s.generalSettings, s.audioSettings, s.videoSettings, s.controlSettings })
                Btn(page.transform, "Back", s, "OpenSettings");
            // The root is returned as is, whether it was parented or not.
            return g;
        }

        /// <summary>A text that follows the font size setting (tag fontSizeAffected).</summary>
        static Text Value(Transform parent, string name)
        {
            Text t = Label(parent, name);
            // Look reports the font size of every text with this tag, so a value text built
            // without Value would not show there.
            t.tag = "fontSizeAffected";
            return t;
        }

        static Toggle Tick(Transform parent, string name, Object target, string method)
        {
            Toggle t = Obj(name, parent).Add<Toggle>();
            // The toggle's new bool state is passed to the handler each time it changes.
            t.onValueChanged.AddPersistentListener(target, method);
            return t;
        }

        static Slider Slide(Transform parent, string name, float min, float max, Object target, string method)
        {
            Slider s = Obj(name, parent).Add<Slider>();
            s.minValue = min;
            s.maxValue = max;
            // Whole numbers are on only when max is above 1: 0 to 1 gives a continuous slider,
            // while 0 to 2 and 20 to 40 give whole steps.
            s.wholeNumbers = max > 1;
            s.onValueChanged.AddPersistentListener(target, method);
            return s;
        }

        /// <summary>A control's button (e.g. JournalKey), which waits for the next key, and the text showing its key.</summary>
        static Text KeyButton(Transform parent, SettingsMenuScript s, string input)
        {
            // The first letter is capitalised to make the button name, so "quicksave" becomes
            // "QuicksaveKey"; input must not be empty, or input[0] throws.
            string name = char.ToUpper(input[0]) + input.Substring(1);
            // The input name is the button's argument, so one handler serves every key.
            Button b = Btn(parent, name + "Key", s, "StartLookingForInputKey", input);
            // The text is a child of the button, so it shows and hides with it.
            return Value(b.transform, input + "InputText");
        }
    }
}

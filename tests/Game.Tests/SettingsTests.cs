/*
 * Each settings page keeps its changes. A test makes changes in one host run, then starts a second
 * run on the same data folder and checks that the page shows them and the game acts on them.
 * General covers hints, the loading screen click, the camera, click-to-walk and font size. Audio
 * covers the volumes, speech and language, and Video covers full screen, resolution, quality and
 * vsync. In Controls, a key taken by one control is cleared from the control that had it.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>Each page of the settings menu: a change made in one run is shown and acted on in the next.</summary>
    public class SettingsTests
    {
        [Fact]
        public void GeneralSettingsAreKept()
        {
            using Play play = new Play();
            // Each click on a toggle flips it, so after one click every toggle here should read
            // the opposite of its default.
            play.Run("wait 1", "click Settings", "click General", "slide hintSlider 1", "click clickInLoadingScreen",
                "click cameraOneToOne", "click clickToWalkOff", "slide fontSlider 36", "click CloseSettings");
            // After NewGame no Space is sent: with clickInLoadingScreen off, 12 seconds are enough
            // to reach the bedroom.
            string output = play.Run("wait 1", "click Settings", "click General", "look", "click CloseSettings", "click NewGame", "wait 12", "look");
            // Index 1 is the text after the first "> look", which is the General page itself.
            string page = output.Split("> look")[1];
            Assert.Contains("text hintNameText: Middle", page);
            Assert.Contains("toggle clickInLoadingScreen: off", page);
            Assert.Contains("toggle cameraOneToOne: on", page);
            Assert.Contains("toggle clickToWalkOff: off", page);
            Assert.Contains("text fontText: 36", page);
            // "font size" is what the game applies, and "fontText" is only the page's label, so
            // both are checked.
            Assert.Contains("font size: 36", page);
            // No click is wanted at the end of the loading screen any more.
            Assert.Contains("scene: home-bedroom", Play.LastLook(output));
            Assert.DoesNotContain("exception", play.Log);
        }

        [Fact]
        public void AudioSettingsAreKept()
        {
            using Play play = new Play();
            play.Run("wait 1", "click Settings", "click Audio", "slide masterAudioSlider 0.5", "slide musicAudioSlider 0.4",
                "click characterSpeak", "click LanguageNext", "click CloseSettings");
            string output = play.Run("wait 1", "look", "click Settings", "click Audio", "look");
            // The menu music plays at 0.2, which is the master 0.5 times the music 0.4, before the
            // settings are opened.
            Assert.Contains("audio MusicSource: menu at 0.2", output.Split("> look")[1]);
            string page = Play.LastLook(output);
            Assert.Contains("slider masterAudioSlider: 0.5", page);
            Assert.Contains("slider musicAudioSlider: 0.4", page);
            Assert.Contains("toggle characterSpeak: off", page);
            // One LanguageNext click is kept as English.
            Assert.Contains("text currentLanguageText: English", page);
            Assert.DoesNotContain("exception", play.Log);
        }

        [Fact]
        public void VideoSettingsAreKept()
        {
            using Play play = new Play();
            // The look comes before the toggle click, so the page shows the screen as it is when
            // opened.
            string first = play.Run("wait 1", "click Settings", "click Video", "look", "click fullscreenToggle", "click ResolutionNext", "click ApplyResolution",
                "slide qualitySlider 1", "slide vsyncSlider 0", "click CloseSettings");
            // Opening the page shows the screen as it is (it applied the toggle's stale value first, leaving full screen).
            Assert.Contains("toggle fullscreenToggle: on", Play.LastLook(first));
            string page = Play.LastLook(play.Run("wait 1", "click Settings", "click Video", "look"));
            Assert.Contains("toggle fullscreenToggle: off", page);
            // The resolution picked with ResolutionNext counts only because ApplyResolution was
            // clicked.
            Assert.Contains("text currentResolutionText: 1600 x 900 @ 60Hz", page);
            // With the quality slider at 1 the page names it Low, and vsync at 0 shows as 0.
            Assert.Contains("text qualityNameText: Low", page);
            Assert.Contains("text vsyncNameText: 0", page);
            Assert.DoesNotContain("exception", play.Log);
        }

        [Fact]
        public void KeyBindingsAreKeptAndAKeyInUseIsClearedFromTheOtherControl()
        {
            using Play play = new Play();
            string page = Play.LastLook(play.Run("wait 1", "click Settings", "click Controls", "click JournalKey", "key K",
                "click MapKey", "key I", "look", "click CloseSettings"));
            Assert.Contains("text journalInputText: K", page);
            Assert.Contains("text mapInputText: I", page);
            Assert.DoesNotContain("inventoryInputText", page);
            // In this run the keys are tested in the first area: J no longer opens the journal and
            // K does.
            string[] looks = play.Run("wait 1", "click Settings", "click Controls", "look", "click CloseSettings",
                "click NewGame", "wait 12", "key Space", "wait 3", "key J", "look", "key K", "look").Split("> look");
            Assert.Contains("text journalInputText: K", looks[1]);
            // No CloseUIBG after J shows that nothing opened.
            Assert.DoesNotContain("button CloseUIBG", looks[2]);
            Assert.Contains("button CloseUIBG", looks[3]);
            Assert.DoesNotContain("exception", play.Log);
        }
    }
}

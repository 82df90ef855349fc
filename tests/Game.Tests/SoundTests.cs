/*
 * Sound in play. Music follows the area at the music slider's volume, and effects and footsteps
 * play at the effects slider's volume. The radio toggles with each click. The assertions read the
 * look's "audio" lines, each naming a source, its clip and its volume.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Music by area at the volume set, effects at the effects volume, footsteps and the radio.</summary>
    public class SoundTests
    {
        /// <summary>
        /// Only one second after the loading screen, which is enough for the sound checks.
        /// </summary>
        static readonly string[] NewGame = { "wait 1", "click NewGame", "wait 12", "key Space", "wait 1" };

        /// <summary>Runs (a double click) to the exit, and clicks through the loading screen.</summary>
        static string[] Through(string exit) => new[] { "click " + exit, "wait 0.2", "click " + exit, "wait 7", "key Space", "wait 1" };

        [Fact]
        public void EachAreaPlaysItsMusicAtTheMusicVolume()
        {
            using Play play = new Play();
            // The music slider is set to 0.5, then the route goes bedroom, kitchen, living room,
            // garden, business street, with one look at each end.
            string[] looks = play.Run(new[] { "wait 1", "click Settings", "click Audio", "slide musicAudioSlider 0.5", "click CloseSettings" }
                .Concat(NewGame).Append("look")
                .Concat(Through("Exit-home-kitchen")).Concat(Through("Exit-home-livingroom"))
                .Concat(Through("Exit-home-garden")).Concat(Through("Exit-business-street")).Append("look").ToArray())
                .Split("> look");
            // The home clip plays at the 0.5 set on the slider.
            Assert.Contains("audio MusicSource: home at 0.5", looks[1]);
            Assert.Contains("scene: business-street", looks[2]);
            // The street has its own clip, town, still at 0.5.
            Assert.Contains("audio MusicSource: town at 0.5", looks[2]);
        }

        [Fact]
        public void EffectsAndFootstepsPlayAtTheEffectsVolume()
        {
            using Play play = new Play();
            string[] looks = play.Run(new[] { "wait 1", "click Settings", "click Audio", "slide sfxAudioSlider 0.3", "look", "click CloseSettings" }
                .Concat(NewGame).Concat(new[] { "click Ground 3 -2", "wait 2", "look" }).ToArray()).Split("> look");
            // The sample the slider plays.
            Assert.Contains("audio SFXSource: coins at 0.3", looks[1]);
            // Walking for 2 seconds leaves a footstep, wood1 or wood2, as the last effect, at the
            // same 0.3 as the slider.
            Assert.Matches("audio SpecSFXSource: last effect wood[12] at 0.3", looks[2]);
        }

        [Fact]
        public void TheRadioIsSwitchedOnAndOff()
        {
            using Play play = new Play();
            // Three looks: before the radio is touched, after walking to it and switching it on,
            // and after switching it off.
            string[] looks = play.Run(NewGame.Concat(new[] { "look", "click Radio", "wait 6", "look", "click Radio", "wait 0.5", "look" }).ToArray())
                .Split("> look");
            // The radio's clip is loaded from the start but silent, at volume 0, until it is
            // switched on.
            Assert.Contains("audio RadioSpeaker: radio at 0", looks[1]);
            Assert.Contains("audio RadioSpeaker: radio at 1", looks[2]);
            Assert.Contains("audio RadioSpeaker: radio at 0", looks[3]);
            Assert.DoesNotContain("exception", play.Log);
        }
    }
}

using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class SaveTests
    {
        internal static readonly string[] Continue = { "wait 1", "click Continue", "wait 12", "key Space", "wait 3" };
        static readonly string[] ToKitchen = { "click Backpack", "wait 4", "click Exit-home-kitchen", "wait 20", "key Space", "wait 3" };
        internal static readonly string[] SaveFromPause = { "key Escape", "click SaveGame", "click SaveYes" };

        /// <summary>A save file as the desktop build names it: "Saves/xx.txt", in a folder Saves in the data folder.</summary>
        static string SaveFile(Play play, string name) => Path.Combine(play.Data, "Saves/" + name);

        /// <summary>A game saved in the kitchen (the files a save writes), with the given files as well.</summary>
        static void Saved(Play play, params (string file, string text)[] files)
        {
            Directory.CreateDirectory(SaveFile(play, ""));
            File.WriteAllText(SaveFile(play, "hs.txt"), "");
            File.WriteAllText(SaveFile(play, "sc.txt"), "home-kitchen");
            File.WriteAllText(SaveFile(play, "ps.txt"), "-8+0+10+");
            File.WriteAllText(SaveFile(play, "ev.txt"), "00");
            foreach (var (file, text) in files) File.WriteAllText(SaveFile(play, file), text);
        }

        [Fact]
        public void SavedFromThePauseMenuIsBackOnContinue()
        {
            using Play play = new Play();
            string first = play.Run(Play.Commands(new[] { "wait 1", "look" }, Play.NewGame,
                new[] { "click Backpack", "wait 4", "click CoinPouch", "wait 4", "click Coins", "wait 5", "click Pyjamas", "wait 5",
                    "click Mirror", "wait 1", "click CloseUIBG", "click Mirror", "wait 1", "click CloseUIBG",
                    "key Escape", "click PauseSettings", "click General", "slide hintSlider 1", "click cameraOneToOne", "click CloseSettings" },
                SaveFromPause));
            Assert.DoesNotContain("button Continue", first);

            string second = play.Run(Play.Commands(new[] { "wait 1", "look" }, Continue,
                new[] { "hover Pyjamas", "look", "key I", "look", "key I", "key J", "click LogTab", "wait 1", "look", "click CloseJournal",
                    "key Escape", "click PauseSettings", "click General", "look" }));
            // What was picked up is no longer lying there.
            Assert.Contains("! no active object named Pyjamas", second);
            string[] looks = Play.Looks(second);
            Assert.Contains("button Continue", looks[0]);
            Assert.Contains("scene: home-bedroom", looks[1]);
            Assert.Contains("player: (-1.4, 0.0, -4.3)", looks[1]);
            Assert.Contains("text ItemName: Striped pyjamas", looks[2]);
            Assert.Contains("text Money: 30", looks[2]);
            Assert.Contains("- I look back at myself. Not bad at all.", looks[3]);
            Assert.Contains("slider hintSlider: 1", looks[4]);
            Assert.Contains("toggle cameraOneToOne: on", looks[4]);
            // What was picked up and looked at is known again (the area saves it again when it is entered).
            Assert.Equal("BAGPURCOIPYJMIR", File.ReadAllText(SaveFile(play, "kf.txt")));
            // What is gone is written once, however often it is looked at again (a second look wrote the last entry again).
            Assert.Equal("+0Backpack+0CoinPouch+0Coins+0Pyjamas+0MirrorHighlight", File.ReadAllText(SaveFile(play, "os.txt")));
        }

        [Fact]
        public void EveryKnownFactComesBackAndNamIsAFact()
        {
            // The reader dropped the last fact, and looped for ever on a fact "nam" (only the "name" after a person is skipped).
            using Play play = new Play();
            Saved(play, ("kf.txt", "HKInpc_001namenamCB1"));
            play.Run(Continue);
            Assert.Equal("HKInpc_001namCB1", File.ReadAllText(SaveFile(play, "kf.txt")));
        }

        [Fact]
        public void InteractionLogKeepsItsLastLine()
        {
            using Play play = new Play();
            Saved(play, ("lo.txt", "\nI woke up.\nThe bread smells good."));
            string look = Play.LastLook(play.Run(Play.Commands(Continue, new[] { "key J", "click LogTab", "wait 1", "look" })));
            Assert.Contains("- I woke up. / - The bread smells good.", look);
        }

        [Fact]
        public void ItemCountsStayWithTheirItemsAfterAnEmptySlot()
        {
            // The bread is eaten: its slot, before the two apples, is empty when the game is saved.
            using Play play = new Play();
            play.Run(Play.Commands(Play.NewGame, ToKitchen,
                new[] { "click BreadRoll", "wait 12", "click Apple1", "wait 6", "click Apple2", "wait 4", "key I", "click Bread roll", "click Eat", "key I" },
                SaveFromPause));
            string look = Play.LastLook(play.Run(Play.Commands(Continue, new[] { "key I", "look" })));
            Assert.DoesNotContain("Bread roll", look);
            Assert.Contains("text ItemName: Apple / text NoInStack: 2", look.Replace("\n", " / "));
        }

        [Fact]
        public void ContainerCountsStayWithTheirItemsAfterAnEmptySlot()
        {
            // Two apples go into the cupboard after its cookbook, and then the cookbook is taken out.
            using Play play = new Play();
            play.Run(Play.Commands(Play.NewGame, ToKitchen,
                new[] { "click Apple1", "wait 12", "click Apple2", "wait 4", "click Cupboard", "wait 8",
                    "click Backpack/Apple", "click Backpack/Apple", "click Container/Family cookbook", "click CloseUIBG" }));
            string look = Play.LastLook(play.Run(Play.Commands(Continue, new[] { "click Cupboard", "wait 8", "look" })));
            Assert.DoesNotContain("Family cookbook", look.Substring(look.IndexOf("ContainerName")));
            Assert.Contains("text ItemName: Apple / text NoInStack: 2", look.Substring(look.IndexOf("ContainerName")).Replace("\n", " / "));
        }

        [Fact]
        public void VendorCountsStayWithTheirGoodsAfterAnEmptySlot()
        {
            // All five bread rolls, the stall's first goods, are bought.
            using Play play = new Play();
            Saved(play, ("sc.txt", "business-street"), ("ps.txt", "-2+0+3+"), ("ei.txt", "J1B1K0M0O0W1"), ("mo.txt", "20"));
            string[] wares = { "click npc_002", "wait 6", "click 1:  Show me your wares.", "wait 8" };
            play.Run(Play.Commands(Continue, wares, Enumerable.Repeat("click Vendor/Bread roll", 5).ToArray(), new[] { "click Buy", "click CloseUIBG" }));
            string look = Play.LastLook(play.Run(Play.Commands(Continue, wares, new[] { "look" })));
            string stall = look.Substring(look.IndexOf("VendorName")).Replace("\n", " / ");
            Assert.DoesNotContain("Bread roll", stall);
            Assert.Contains("text ItemName: Apple / text NoInStack: 5 / button Item(Clone) / text ItemName: Bird feed / text NoInStack: 3", stall);
        }

        [Fact]
        public void SavedCompanionComesBack()
        {
            // LoadCompanion set currentCompanion, but SpawnCompanion brought newCompanion, which a new run never sets.
            using Play play = new Play();
            Saved(play, ("pe.txt", "com_001"));
            string look = Play.LastLook(play.Run(Play.Commands(Continue, new[] { "look" })));
            Assert.Contains("figure com_001", look);
        }
    }
}

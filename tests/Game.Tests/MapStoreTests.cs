using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

namespace Game.Tests
{
    public class MapStoreTests
    {
        static readonly string[] TakeMap = { "wait 1", "click NewGame", "wait 12", "key Space", "wait 3", "click TownMap", "wait 5" };
        /// <summary>From the map, choose Business Street (episode 2) and say yes.</summary>
        static readonly string[] TravelToEpisode2 = { "click MapButton", "wait 0.5", "click EP2", "click TravelYes", "wait 1" };

        [Fact]
        public void TheMapShowsAnAreasNameAndTravelsThere()
        {
            using Play play = new Play();
            string output = play.Run(TakeMap.Concat(new[] { "key M", "wait 0.5", "hover EP1", "look", "click EP1", "click TravelYes", "wait 5", "key Space", "wait 3", "look" }).ToArray());
            string[] looks = LooksTests.Looks(output);
            Assert.Contains("text HoverText: Garden", looks[0]);
            Assert.Contains("scene: home-garden", looks[1]);
        }

        [Fact]
        public void OnTheDesktopAnEpisodeBoughtInTheStoreIsOwned()
        {
            using Play play = new Play();
            string output = play.Run(TakeMap.Concat(TravelToEpisode2).Concat(new[]
                { "look", "click EP2", "click SureYes", "look", "click EpisodesClose", "wait 0.5" }).Concat(TravelToEpisode2).Concat(new[] { "wait 4", "key Space", "wait 3", "look" }).ToArray());
            // Not owned yet, the map's choice opens the store; bought, it is owned and the map travels there.
            string[] looks = LooksTests.Looks(output);
            Assert.Contains("button EpisodesClose", looks[0]);
            Assert.Contains("button EP2 (disabled)", looks[1]);
            Assert.Contains("scene: business-street", looks[2]);
        }

        [Fact]
        public void LeavingAnAreaIsRecordedForAnalytics()
        {
            using Play play = new Play();
            string output = play.Run(Play.NewGame.Concat(InventoryTests.Go("home-kitchen")).ToArray());
            // The time spent in the area, and where the player went from it, each under the area's name.
            Assert.Matches(@"\[analytics\] level_complete 1 home-bedroom=\d+\.\d+\n", output);
            Assert.Contains("[analytics] level_complete 1 home-bedroom=home-kitchen\n", output);
        }

        [Fact]
        public void OnAMobileBuildAnUnpaidEpisodeStaysLocked()
        {
            using Play play = new Play();
            using InProcessGame game = new InProcessGame();
            game.Platform("Android");
            string output = game.Run(play.Data, TakeMap.Concat(TravelToEpisode2).Concat(new[] { "click EP2", "click EpisodesClose", "wait 0.5" })
                .Concat(TravelToEpisode2).Concat(new[] { "wait 4", "look" }).ToArray());
            Assert.Contains("OnPurchaseFailed: FAIL. Product: 'ep2'", game.Log);
            Assert.DoesNotContain("ProcessPurchase", game.Log);
            // Still not owned: the map's choice opens the store again, where it can still be bought.
            string look = Play.LastLook(output);
            Assert.Contains("scene: home-bedroom", look);
            Assert.Contains("button EP2\n", look);
            // Restoring is for Apple's store only (PlatformSpecific).
            Assert.DoesNotContain("RestorePurchases", look);
        }

        [Fact]
        public void OnAnAppleDeviceRestoringPurchasesFindsNothing()
        {
            using Play play = new Play();
            using InProcessGame game = new InProcessGame();
            game.Platform("IPhonePlayer");
            string look = Play.LastLook(game.Run(play.Data, "wait 1", "click Episodes", "wait 1", "click RestorePurchases", "wait 1", "look"));
            Assert.Contains("button RestorePurchases", look);
            Assert.Contains("RestorePurchases continuing: False", game.Log);
            Assert.DoesNotContain("ProcessPurchase", game.Log);
        }

        [Fact]
        public void OnAMobileBuildAnEpisodeTheStoreTakesAsPaidIsOwned()
        {
            using Play play = new Play();
            using InProcessGame game = new InProcessGame();
            game.Platform("Android");
            game.MarkPaid("ep2");
            string output = game.Run(play.Data, TakeMap.Concat(TravelToEpisode2).Concat(new[] { "click EP2", "click EpisodesClose", "wait 0.5" })
                .Concat(TravelToEpisode2).Concat(new[] { "wait 4", "key Space", "wait 3", "look" }).ToArray());
            Assert.Contains("ProcessPurchase: PASS. Product: 'ep2'", game.Log);
            Assert.Contains("scene: business-street", Play.LastLook(output));
        }
    }

    /// <summary>
    /// Runs the game inside the test's own process, with the engine stand-in and the game loaded afresh in a
    /// context of their own, so that the test can make its own calls on the stand-in before the typed
    /// commands run: the platform of a mobile build, and the in-app store's MarkPaidForTest. Nothing in the
    /// game or the host can make these calls; only a test can.
    /// </summary>
    public sealed class InProcessGame : AssemblyLoadContext, IDisposable
    {
        static readonly string[] own = { "host", "Game", "UnityEngine", "Ink.Runtime" };

        public InProcessGame() : base(isCollectible: true) { }

        protected override Assembly Load(AssemblyName name) =>
            own.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;

        Type Engine(string type) => LoadFromAssemblyName(new AssemblyName("UnityEngine")).GetType(type, true);

        /// <summary>The platform the game runs on (a RuntimePlatform name).</summary>
        public void Platform(string platform) =>
            Engine("UnityEngine.Application").GetProperty("platform").SetValue(null, Enum.Parse(Engine("UnityEngine.RuntimePlatform"), platform));

        /// <summary>The store takes the next purchase of this product as paid.</summary>
        public void MarkPaid(string product) =>
            Engine("UnityEngine.Purchasing.UnityPurchasing").GetMethod("MarkPaidForTest").Invoke(null, new object[] { product });

        /// <summary>After a run, the live object of that name in the game's world, to see where it stands and how it shows.</summary>
        public dynamic Find(string name) => Engine("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { name });

        /// <summary>A type of the game's scripts.</summary>
        public Type Script(string name) => LoadFromAssemblyName(new AssemblyName("Game")).GetType(name, true);

        /// <summary>What the game logged (standard error) in the run.</summary>
        public string Log = "";

        /// <summary>Runs the program on the data folder with the commands, as Play.Run does; returns what it printed.</summary>
        public string Run(string data, params string[] commands)
        {
            TextReader input = System.Console.In;
            TextWriter output = System.Console.Out, error = System.Console.Error;
            string folder = Directory.GetCurrentDirectory(), before = Environment.GetEnvironmentVariable("GAME_DATA");
            StringWriter printed = new StringWriter(), logged = new StringWriter();
            try
            {
                Environment.SetEnvironmentVariable("GAME_DATA", data);
                System.Console.SetIn(new StringReader(string.Join("\n", commands) + "\nquit\n"));
                System.Console.SetOut(printed);
                System.Console.SetError(logged);
                LoadFromAssemblyName(new AssemblyName("host")).GetType("Host.Program", true).GetMethod("Main").Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                System.Console.SetIn(input); System.Console.SetOut(output); System.Console.SetError(error);
                Directory.SetCurrentDirectory(folder);
                Environment.SetEnvironmentVariable("GAME_DATA", before);
            }
            saves = data + "Saves";
            Log = logged.ToString();
            return printed.ToString();
        }

        string saves;

        public void Dispose()
        {
            Unload();
            // A mobile build keeps its saves beside the data folder (persistentDataPath + "Saves/").
            if (saves != null && Directory.Exists(saves)) Directory.Delete(saves, true);
        }
    }
}

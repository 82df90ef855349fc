using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts the game through the host, as a player does, and types commands into it.</summary>
    public sealed class Play : IDisposable
    {
        /// <summary>A new game from the main menu, through the intro and the loading screen, into the first area.</summary>
        public static readonly string[] NewGame = { "wait 1", "click NewGame", "wait 12", "key Space", "wait 3" };

        public readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        public Play() { Directory.CreateDirectory(Data); }

        /// <summary>Runs the program once on this data folder with the commands; returns what it printed.</summary>
        public string Run(params string[] commands)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            info.Environment["GAME_DATA"] = Data;
            using Process p = Process.Start(info);
            var err = p.StandardError.ReadToEndAsync();
            foreach (string c in commands) p.StandardInput.WriteLine(c);
            p.StandardInput.WriteLine("quit");
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            Assert.True(p.WaitForExit(120000), "the game did not end");
            Log = err.Result;
            return output;
        }

        /// <summary>What the game logged (standard error) in the last run.</summary>
        public string Log = "";

        /// <summary>The lines of the last `look` in the output.</summary>
        public static string LastLook(string output) => output.Substring(output.LastIndexOf("> look", StringComparison.Ordinal));

        /// <summary>What each `look` printed, in order.</summary>
        public static string[] Looks(string output) => output.Split("> look").Skip(1).ToArray();

        /// <summary>The parts' commands, one after another.</summary>
        public static string[] Commands(params string[][] parts) => parts.SelectMany(p => p).ToArray();

        public void Dispose()
        {
            try { Directory.Delete(Data, true); } catch (IOException) { }
        }
    }
}

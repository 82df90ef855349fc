// The game's areas, as the code names them: each with its ground, spawn locations and exits, and the
// few items, containers, people and triggers the jobs need.
using System;
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static partial class Areas
    {
        // What each job places in the areas, in a file of its own (Areas.<Part>.cs), through Add.
        static partial void PlaceMoving();
        static partial void PlaceInventory();
        static partial void PlaceDialog();
        static partial void PlaceJournal();
        static partial void PlaceLooks();

        /// <summary>Adds what an area holds beyond its ground, spawns and exits.</summary>
        public static void Add(string area, Action build) => Extras[area] = Extras.TryGetValue(area, out Action a) ? a + build : build;

        /// <summary>Each area: its exits, as (next area, its area tag, spawn number there).</summary>
        static readonly (string area, (string to, string tag, int spawn)[] exits)[] all =
        {
            ("home-bedroom", new[] { ("home-kitchen", "HKI", 2) }),
            ("home-kitchen", new[] { ("home-bedroom", "AR1", 2), ("home-livingroom", "HLR", 2) }),
            ("home-livingroom", new[] { ("home-kitchen", "HKI", 3), ("home-garden", "HGA", 2) }),
            ("home-garden", new[] { ("home-livingroom", "HLR", 3), ("business-street", "BST", 2) }),
            ("business-street", new[] { ("home-garden", "HGA", 3), ("business-policestation", "BPS", 2), ("harbor-street", "HAS", 2) }),
            ("business-policestation", new[] { ("business-street", "BST", 3) }),
            ("harbor-street", new[] { ("business-street", "BST", 4), ("duberdon-guest-harbor", "GHB", 2) }),
            ("duberdon-guest-harbor", new[] { ("harbor-street", "HAS", 3) }),
            ("oldtown-street", new[] { ("business-street", "BST", 2) }),
            ("academic-street", new[] { ("business-street", "BST", 2) }),
            ("entertainment-street", new[] { ("business-street", "BST", 2) }),
            ("industrial-street", new[] { ("business-street", "BST", 2) }),
        };

        /// <summary>What an area holds beyond ground, spawns and exits, by area name.</summary>
        static readonly System.Collections.Generic.Dictionary<string, Action> Extras = new System.Collections.Generic.Dictionary<string, Action>();

        public static void Register()
        {
            foreach (var a in all) Engine.SceneBuilders[a.area] = () => Area(a.exits, a.area);
            PlaceMoving(); PlaceInventory(); PlaceDialog(); PlaceJournal(); PlaceLooks();
        }

        static void Area((string to, string tag, int spawn)[] exits, string name)
        {
            Scenes.Common();
            Obj("Ground", null, "ground").At(0, -0.1f, 0).Box(60, 0.2f, 60);
            for (int i = 0; i < exits.Length; i++)
            {
                float x = -8 + 16 * i / Math.Max(1, exits.Length - 1f) * (exits.Length > 1 ? 1 : 0);
                GameObject exit = Obj("Exit-" + exits[i].to, null, "exit").At(x, 1, 12).Box(2, 2, 1);
                SwitchArea s = exit.Add<SwitchArea>();
                s.goToLevel = exits[i].to; s.goToLevelTag = exits[i].tag; s.moveToWhichNumber = exits[i].spawn;
                // The spawn by this exit, where one comes in from that area.
                Obj("Spawn" + (i + 2)).At(x, 0, 10).Add<PlayerSpawnLocation>().myNumber = i + 2;
            }
            if (Extras.TryGetValue(name, out Action extra)) extra();
        }
    }
}

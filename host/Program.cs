// The start: does what the engine and the game's scenes would do. It builds the game manager prefab and
// each scene the game loads, runs frames, and reads typed commands (see README.md).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Directory.SetCurrentDirectory(Application.persistentDataPath);
            Scenes.Register();
            Engine.LoadSceneNow("boot");
            Engine.Frame();
            string line;
            while (!Engine.QuitRequested && (line = System.Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                System.Console.WriteLine("> " + line);
                if (line == "quit") break;
                try { Run(line); }
                catch (Exception e) { System.Console.WriteLine("! " + e.Message); }
            }
            return 0;
        }

        static void Frames(float seconds)
        {
            int n = Math.Max(1, (int)Math.Round(seconds / Engine.FixedStep));
            for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
        }

        static void Run(string line)
        {
            string[] w = line.Split(' ', 2);
            string arg = w.Length > 1 ? w[1].Trim() : "";
            switch (w[0])
            {
                case "wait": Frames(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                case "look": Look(); break;
                case "click": Click(arg); break;
                case "hover": Hover(arg); Engine.Frame(); break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                    Engine.Frame();
                    break;
                case "slide":
                    {
                        int i = arg.LastIndexOf(' ');
                        Find<Slider>(arg.Substring(0, i)).value = float.Parse(arg.Substring(i + 1), CultureInfo.InvariantCulture);
                        Engine.Frame();
                        break;
                    }
                case "type":
                    {
                        int i = arg.IndexOf(' ');
                        InputField f = Find<InputField>(i < 0 ? arg : arg.Substring(0, i));
                        f.text = i < 0 ? "" : arg.Substring(i + 1);
                        f.onEndEdit.Invoke(f.text);
                        Engine.Frame();
                        break;
                    }
                default: System.Console.WriteLine("! unknown command: " + w[0]); break;
            }
        }

        static T Find<T>(string name) where T : Component =>
            UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name) ?? throw new Exception("no active " + typeof(T).Name + " named " + name);

        static void Click(string name)
        {
            Button b = UnityEngine.Object.FindObjectsOfType<Button>().LastOrDefault(c => c.name == name && c.isActiveAndEnabled) ?? Labelled(name);
            Toggle t = UnityEngine.Object.FindObjectsOfType<Toggle>().LastOrDefault(c => c.name == name && c.isActiveAndEnabled);
            if (b != null || t != null)
            {
                PointAt((b != null ? (Component)b : t).gameObject);
                if (b != null) b.Press(); else t.isOn = !t.isOn;
                Engine.Frame();
                PointAt(null);
                return;
            }
            Hover(name);
            Input.PressKey(KeyCode.Mouse0);
            Engine.Frame();
        }

        /// <summary>
        /// Moves the mouse onto a UI element (null: off it), a frame for each move, so that the element
        /// left has its pointer-exit before the next one has its pointer-enter.
        /// </summary>
        static void PointAt(GameObject g)
        {
            if (EventSystem.PointerOver == g) return;
            if (EventSystem.PointerOver != null) { EventSystem.PointerOver = null; Engine.Frame(); }
            EventSystem.PointerOver = g;
            if (g != null) Engine.Frame();
        }

        /// <summary>
        /// A button the game made from a prefab (all of the same name), found by the label it shows, as a
        /// player picks it: "Bread roll", or "Panel/Bread roll" for the one inside the panel of that name.
        /// </summary>
        static Button Labelled(string name)
        {
            int i = name.LastIndexOf('/');
            string label = name.Substring(i + 1), panel = i < 0 ? null : name.Substring(0, i);
            return UnityEngine.Object.FindObjectsOfType<Button>().LastOrDefault(b => b.isActiveAndEnabled
                && b.GetComponentInChildren<Text>()?.text.Trim() == label
                && (panel == null || Under(b.transform, panel)));
        }

        static bool Under(Transform t, string panel)
        {
            for (Transform p = t.parent; p != null; p = p.parent) if (p.name == panel) return true;
            return false;
        }

        /// <summary>
        /// Moves the mouse over a world object: to where its collider's centre shows on screen; or, for
        /// "NAME X Z", to the point at X, Z on its top (a spot on the ground).
        /// </summary>
        static void Hover(string name)
        {
            string[] w = name.Split(' ');
            float sx = 0, sz = 0;
            bool spot = w.Length == 3 && float.TryParse(w[1], out sx) && float.TryParse(w[2], out sz);
            if (spot) name = w[0];
            GameObject g = GameObject.Find(name) ?? Labelled(name)?.gameObject ?? throw new Exception("no active object named " + name);
            Collider c = g.GetComponentInChildren<Collider>();
            // A UI element (no collider): the pointer is over it.
            if (c == null && g.GetComponent<Graphic>() != null) { PointAt(g); return; }
            Vector3 at = c != null ? c.bounds.center : g.transform.position;
            if (spot) at = new Vector3(sx, c != null ? c.bounds.max.y : at.y, sz);
            Camera cam = Camera.main ?? throw new Exception("no main camera");
            Input.mousePosition = cam.WorldToScreenPoint(at);
            EventSystem.PointerOver = null;
        }

        static void Look()
        {
            System.Console.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            PlayerFinder p = UnityEngine.Object.FindObjectOfType<PlayerFinder>();
            if (p != null) System.Console.WriteLine("player: " + p.transform.position + " facing " + Math.Round(p.transform.eulerAngles.y) % 360);
            // What shows on the player (the outfit worn, the bubbles of being drunk), and the screen effect the camera shows.
            string shows = p == null ? "" : string.Join(", ", p.GetComponentsInChildren<Component>().Where(c => c is Renderer || c is ParticleSystem).Select(c => c.name));
            if (shows.Length > 0) System.Console.WriteLine("player shows: " + shows);
            string effect = Camera.main?.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>()?.profile?.name;
            if (Camera.main != null) System.Console.WriteLine("camera: " + Camera.main.transform.position + (string.IsNullOrEmpty(effect) ? "" : " seeing " + effect));
            // Who walks about (people, pets and animals), and where.
            foreach (UnityEngine.AI.NavMeshAgent a in UnityEngine.Object.FindObjectsOfType<UnityEngine.AI.NavMeshAgent>().Where(a => a.GetComponent<PlayerFinder>() == null))
                System.Console.WriteLine("figure " + a.name + ": " + a.transform.position);
            foreach (GameObject root in Engine.Roots())
                foreach (Component c in root.GetComponentsInChildren<Component>())
                {
                    if (c is Text t && t.enabled && t.text.Trim().Length > 0) System.Console.WriteLine("text " + t.name + ": " + t.text.Trim().Replace("\n", " / "));
                    else if (c is Button b && b.enabled) System.Console.WriteLine("button " + b.name + (b.interactable ? "" : " (disabled)"));
                    else if (c is Toggle tg && tg.enabled) System.Console.WriteLine("toggle " + tg.name + ": " + (tg.isOn ? "on" : "off"));
                    else if (c is Slider s && s.enabled) System.Console.WriteLine("slider " + s.name + ": " + s.value.ToString("0.##"));
                    else if (c is InputField f && f.enabled) System.Console.WriteLine("input " + f.name + ": " + f.text);
                    else if (c is TextMesh m && !string.IsNullOrEmpty(m.text)) System.Console.WriteLine("text3d " + m.name + ": " + m.text);
                    else if (c is Image i && i.enabled && i.sprite != null && i.GetComponent<Selectable>() == null) System.Console.WriteLine("image " + i.name + ": " + i.sprite.name);
                }
            if (Cursor.current != null) System.Console.WriteLine("cursor: " + Cursor.current);
            // What is heard, and the size of the texts that follow the font size setting.
            foreach (AudioSource a in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying && a.enabled))
                System.Console.WriteLine("audio " + a.name + ": " + a.clip.name + " at " + a.volume.ToString("0.##"));
            foreach (AudioSource a in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.lastOneShot != null))
                System.Console.WriteLine("audio " + a.name + ": last effect " + a.lastOneShot.name + " at " + a.lastOneShotVolume.ToString("0.##"));
            string sizes = string.Join(", ", UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.tag == "fontSizeAffected").Select(t => t.fontSize).Distinct());
            if (sizes.Length > 0) System.Console.WriteLine("font size: " + sizes);
        }
    }
}

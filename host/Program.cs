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
            Button b = UnityEngine.Object.FindObjectsOfType<Button>().LastOrDefault(c => c.name == name && c.isActiveAndEnabled);
            Toggle t = UnityEngine.Object.FindObjectsOfType<Toggle>().LastOrDefault(c => c.name == name && c.isActiveAndEnabled);
            if (b != null || t != null)
            {
                EventSystem.PointerOver = (b != null ? (Component)b : t).gameObject;
                if (b != null) b.Press(); else t.isOn = !t.isOn;
                Engine.Frame();
                EventSystem.PointerOver = null;
                return;
            }
            Hover(name);
            Input.PressKey(KeyCode.Mouse0);
            Engine.Frame();
        }

        /// <summary>Moves the mouse over a world object: to where its collider's centre shows on screen.</summary>
        static void Hover(string name)
        {
            GameObject g = GameObject.Find(name) ?? throw new Exception("no active object named " + name);
            Collider c = g.GetComponentInChildren<Collider>();
            Vector3 at = c != null ? c.bounds.center : g.transform.position;
            Camera cam = Camera.main ?? throw new Exception("no main camera");
            Input.mousePosition = cam.WorldToScreenPoint(at);
            EventSystem.PointerOver = null;
        }

        static void Look()
        {
            System.Console.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            PlayerFinder p = UnityEngine.Object.FindObjectOfType<PlayerFinder>();
            if (p != null) System.Console.WriteLine("player: " + p.transform.position);
            foreach (GameObject root in Engine.Roots())
                foreach (Component c in root.GetComponentsInChildren<Component>())
                {
                    if (c is Text t && t.enabled && t.text.Trim().Length > 0) System.Console.WriteLine("text " + t.name + ": " + t.text.Trim().Replace("\n", " / "));
                    else if (c is Button b && b.enabled) System.Console.WriteLine("button " + b.name);
                    else if (c is Toggle tg && tg.enabled) System.Console.WriteLine("toggle " + tg.name + ": " + (tg.isOn ? "on" : "off"));
                    else if (c is Slider s && s.enabled) System.Console.WriteLine("slider " + s.name + ": " + s.value.ToString("0.##"));
                    else if (c is InputField f && f.enabled) System.Console.WriteLine("input " + f.name + ": " + f.text);
                }
            if (Cursor.current != null) System.Console.WriteLine("cursor: " + Cursor.current);
        }
    }
}

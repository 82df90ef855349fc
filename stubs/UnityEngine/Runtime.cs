// Stand-in for the Unity engine (not Unity): scenes, time, log, application, player prefs, resources and input.
// It runs as the macOS desktop player: its save paths use "/" as this file system does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public class Scene
    {
        public string name { get; }
        public bool isLoaded { get; internal set; }
        internal Scene(string name) { this.name = name; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        static string pending;
        static AsyncOperation pendingAsync;

        public static Scene GetActiveScene() => Engine.ActiveScene;
        /// <summary>As in Unity, the scene changes at the end of the frame.</summary>
        public static void LoadScene(string name) { pending = name; }
        public static AsyncOperation LoadSceneAsync(string name)
        {
            if (!Engine.SceneBuilders.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return null; }
            return pendingAsync = new AsyncOperation { scene = name };
        }

        internal static void RaiseLoaded(Scene s) => sceneLoaded?.Invoke(s, LoadSceneMode.Single);

        internal static void Step()
        {
            if (pendingAsync != null)
            {
                AsyncOperation op = pendingAsync;
                // Progress climbs by a fixed 0.15 per step up to 0.9, not with real loading as in
                // Unity.
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.15f);
                else if (op.allowSceneActivation) { pendingAsync = null; Engine.LoadSceneNow(op.scene); op.progress = 1f; op.isDone = true; }
            }
            if (pending != null) { string s = pending; pending = null; Engine.LoadSceneNow(s); }
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.SceneManagement;

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Every frame lasts the same fixed step here, scaled by timeScale, unlike Unity, where
        /// deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => Engine.FixedStep * timeScale;
        internal static void Advance(float dt) { time += dt * timeScale; unscaledTime += dt; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static event Action<string, string, LogType> logged;
        static void Write(string kind, object m, LogType type)
        {
            string line = m?.ToString() ?? "Null";
            System.Console.Error.WriteLine(kind + line);
            // The stack trace handed to log listeners is always empty here, while Unity passes the
            // real one.
            logged?.Invoke(line, "", type);
        }
        public static void Log(object m) => Write("", m, LogType.Log);
        public static void LogError(object m) => Write("error: ", m, LogType.Error);
        public static void LogException(Exception e)
        {
            string at = string.Join(" <- ", (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("at ") && !l.Contains("System.Reflection")).Take(4));
            Write("exception: ", e.GetType().Name + ": " + e.Message + " " + at, LogType.Exception);
        }
        public static void DrawRay(Vector3 start, Vector3 dir, Color c) { }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32
    }

    public static class Application
    {
        /// <summary>The macOS desktop player, whose save paths ("Saves/...") fit this file system; only tests set another platform.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.OSXPlayer;
        /// <summary>
        /// This is a fixed value here, unlike Unity, which returns the version set in the project.
        /// </summary>
        public static string version => "1.0";
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_DATA");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(AppContext.BaseDirectory, "data");
                Directory.CreateDirectory(p);
                return Path.GetFullPath(p);
            }
        }
        public static void OpenURL(string url) { System.Console.WriteLine("[open url] " + url); }
        /// <summary>
        /// Unity would close the player, but here quitting only prints and raises a flag for the
        /// host.
        /// </summary>
        public static void Quit() { System.Console.WriteLine("[quit]"); Engine.QuitRequested = true; }
        public static event Action<string, string, LogType> logMessageReceived { add => Debug.logged += value; remove => Debug.logged -= value; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
                    }
                return values;
            }
        }
        /// <summary>
        /// Every set rewrites the whole file at once, where Unity keeps changes in memory until
        /// Save or quitting.
        /// </summary>
        static void Set(string k, string v) { Values[k] = v; Save(); }
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "=" + kv.Value));
        public static void SetInt(string k, int v) => Set(k, v.ToString());
        public static int GetInt(string k, int d = 0) => Values.TryGetValue(k, out string v) && int.TryParse(v, out int r) ? r : d;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }

    public class Sprite : Object { public Bounds bounds => new Bounds(Vector3.zero, new Vector3(1, 1, 0)); }
    public class Texture : Object { public int width => 1; public int height => 1; }
    public class Texture2D : Texture { public Texture2D(int w, int h) { } public Texture2D() { } }
    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material m) { color = m.color; }
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        /// <summary>Keeps the shader's float values (the main menu's blur size, for one).</summary>
        public void SetFloat(string n, float v) => floats[n] = v;
        public float GetFloat(string n) => floats.TryGetValue(n, out float v) ? v : 0;
    }
    public class AudioClip : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (Engine.Assets.TryGetValue(path, out Object asset) && type.IsInstanceOfType(asset)) return asset;
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                if (texts.TryGetValue(path, out TextAsset t)) return t;
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                if (File.Exists(file)) return texts[path] = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                return null;
            }
            // Unity returns null when no asset lies at the path, but for these types this stub
            // never does.
            if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Texture2D) || type == typeof(Material) || type == typeof(Texture))
            {
                // Missing art is a blank placeholder with the asked name.
                Object o = (Object)Activator.CreateInstance(type);
                o.name = Path.GetFileName(path);
                return o;
            }
            return null;
        }
    }

    public struct Touch { public Vector2 position; public Vector2 deltaPosition; }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        public static int touchCount => 0;
        public static Touch GetTouch(int i) => new Touch();
        public static bool anyKey => held.Count > 0;

        // Host side: what the player does this frame.
        public static void PressKey(KeyCode k) { down.Add(k); held.Add(k); }
        internal static void EndFrame()
        {
            up.Clear();
            // Keys are released at the end of the frame they were pressed in, so GetKey holds for
            // one frame only, unlike Unity.
            foreach (KeyCode k in down) { held.Remove(k); up.Add(k); }
            down.Clear();
            mouseScrollDelta = Vector2.zero;
        }

        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
        public static float GetAxis(string a) => 0f;
        public static bool GetButtonDown(string b) => false;
        public static bool GetButton(string b) => false;
    }
}

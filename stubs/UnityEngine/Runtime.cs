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
        public int buildIndex => 0;
        internal Scene(string name) { this.name = name; }
        public bool IsValid() => true;
        public GameObject[] GetRootGameObjects() => Engine.LiveObjects().Where(g => g.sceneRef == this && g.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        static string pending;
        static AsyncOperation pendingAsync;

        public static Scene GetActiveScene() => Engine.ActiveScene;
        /// <summary>As in Unity, the scene changes at the end of the frame.</summary>
        public static void LoadScene(string name) { pending = name; }
        public static void LoadScene(string name, LoadSceneMode mode) => LoadScene(name);
        public static AsyncOperation LoadSceneAsync(string name)
        {
            if (!Engine.SceneBuilders.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return null; }
            return pendingAsync = new AsyncOperation { scene = name };
        }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) => LoadSceneAsync(name);

        internal static void RaiseLoaded(Scene s) => sceneLoaded?.Invoke(s, LoadSceneMode.Single);

        internal static void Step()
        {
            if (pendingAsync != null)
            {
                AsyncOperation op = pendingAsync;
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
        public int priority { get; set; }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => Engine.FixedStep * timeScale;
        public static float unscaledDeltaTime => Engine.FixedStep;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeSinceLevelLoad => time;
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount => Engine.FrameCount;
        internal static void Advance(float dt) { time += dt * timeScale; unscaledTime += dt; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Every line logged, in order (the game's own console reads it).</summary>
        public static readonly List<string> Lines = new List<string>();
        public static event Action<string, string, LogType> logged;
        public static int ExceptionCount;
        static void Write(string kind, object m, LogType type)
        {
            string line = m?.ToString() ?? "Null";
            Lines.Add(line);
            System.Console.Error.WriteLine(kind + line);
            logged?.Invoke(line, "", type);
        }
        public static void Log(object m) => Write("", m, LogType.Log);
        public static void Log(object m, Object context) => Log(m);
        public static void LogWarning(object m) => Write("warning: ", m, LogType.Warning);
        public static void LogError(object m) => Write("error: ", m, LogType.Error);
        public static void LogException(Exception e)
        {
            ExceptionCount++;
            string at = string.Join(" <- ", (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("at ") && !l.Contains("System.Reflection")).Take(4));
            Write("exception: ", e.GetType().Name + ": " + e.Message + " " + at, LogType.Exception);
        }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color c) { }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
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
        public static string version => "1.0";
        public static string productName => "Game";
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static bool isEditor => false;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static readonly List<string> OpenedUrls = new List<string>();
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
        public static string dataPath => AppContext.BaseDirectory;
        public static void OpenURL(string url) { OpenedUrls.Add(url); System.Console.WriteLine("[open url] " + url); }
        public static void Quit() { System.Console.WriteLine("[quit]"); Engine.QuitRequested = true; }
        public static event Action<string, string, LogType> logMessageReceived { add => Debug.logged += value; remove => Debug.logged -= value; }
    }

    public enum SystemLanguage { English, German, French, Spanish, Swedish, Finnish, Unknown }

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
        /// <summary>Forgets what was read, so that the next read comes from the file (a new run).</summary>
        public static void Reload() { values = null; }
        static void Set(string k, string v) { Values[k] = v; Save(); }
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "=" + kv.Value));
        public static void SetInt(string k, int v) => Set(k, v.ToString());
        public static void SetFloat(string k, float v) => Set(k, v.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string k, string v) => Set(k, v);
        public static int GetInt(string k, int d = 0) => Values.TryGetValue(k, out string v) && int.TryParse(v, out int r) ? r : d;
        public static float GetFloat(string k, float d = 0) => Values.TryGetValue(k, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float r) ? r : d;
        public static string GetString(string k, string d = "") => Values.TryGetValue(k, out string v) ? v : d;
        public static bool HasKey(string k) => Values.ContainsKey(k);
        public static void DeleteKey(string k) { Values.Remove(k); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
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
        public Texture mainTexture;
        public Material() { }
        public Material(Material m) { color = m.color; }
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        /// <summary>Keeps the shader's float values (the main menu's blur size, for one).</summary>
        public void SetFloat(string n, float v) => floats[n] = v;
        public float GetFloat(string n) => floats.TryGetValue(n, out float v) ? v : 0;
        public void SetColor(string n, Color c) { }
    }
    public class Shader : Object { public static Shader Find(string n) => new Shader { name = n }; }
    public class AudioClip : Object { public float length => 1f; }
    public class Font : Object { }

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
            if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Texture2D) || type == typeof(Material) || type == typeof(Texture))
            {
                // Missing art is a blank placeholder with the asked name.
                Object o = (Object)Activator.CreateInstance(type);
                o.name = Path.GetFileName(path);
                return o;
            }
            return null;
        }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1 };
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch { public Vector2 position; public TouchPhase phase; public int fingerId; public Vector2 deltaPosition; }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttonsHeld = new HashSet<string>(), buttonsDown = new HashSet<string>();
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        public static int touchCount => 0;
        public static Touch GetTouch(int i) => new Touch();
        public static bool anyKey => held.Count > 0 || buttonsHeld.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
        public static string inputString { get; set; } = "";

        // Host side: what the player does this frame.
        public static void PressKey(KeyCode k) { down.Add(k); held.Add(k); }
        public static void HoldKey(KeyCode k, bool on) { if (on) held.Add(k); else { held.Remove(k); up.Add(k); } }
        public static void SetAxis(string axis, float v) => axes[axis] = v;
        public static void PressButton(string b) { buttonsDown.Add(b); buttonsHeld.Add(b); }
        public static void HoldButton(string b, bool on) { if (on) buttonsHeld.Add(b); else buttonsHeld.Remove(b); }
        internal static void EndFrame()
        {
            up.Clear();
            foreach (KeyCode k in down) { held.Remove(k); up.Add(k); }
            down.Clear();
            buttonsDown.Clear(); buttonsHeld.Clear();
            mouseScrollDelta = Vector2.zero;
            axes.Remove("Mouse ScrollWheel");
        }

        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetKeyDown(string k) => Enum.TryParse(k, true, out KeyCode c) && GetKeyDown(c);
        public static bool GetKey(string k) => Enum.TryParse(k, true, out KeyCode c) && GetKey(c);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
        public static float GetAxis(string a) => axes.TryGetValue(a, out float v) ? v : 0f;
        public static float GetAxisRaw(string a) => GetAxis(a);
        public static bool GetButtonDown(string b) => buttonsDown.Contains(b);
        public static bool GetButton(string b) => buttonsHeld.Contains(b);
        public static bool GetButtonUp(string b) => false;
    }
}

// Stand-in for the Unity engine (not Unity): colliders, rays, triggers, the camera, renderers, animators,
// audio sources, the screen, the cursor and quality settings. Nothing is drawn and no sound is played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        public bool Intersects(Bounds b) => min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        public bool IntersectRay(Ray r, out float distance)
        {
            float tmin = 0, tmax = float.MaxValue; distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(r.direction[i]) < 1e-8f) { if (r.origin[i] < min[i] || r.origin[i] > max[i]) return false; continue; }
                float a = (min[i] - r.origin[i]) / r.direction[i], b = (max[i] - r.origin[i]) / r.direction[i];
                if (a > b) { float t = a; a = b; b = t; }
                tmin = Math.Max(tmin, a); tmax = Math.Min(tmax, b);
                if (tmin > tmax) return false;
            }
            distance = tmin; return true;
        }
    }

    /// <summary>Every collider is an axis-aligned box here: its size, scaled by its transform.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size));
        internal bool Live => !destroyed && gameObject.activeInHierarchy;
    }
    public class BoxCollider : Collider { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
    }

    public class Collision { }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Live() =>
            Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToList();

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.MaxValue, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Live())
            {
                if (layerMask != -1 && layerMask != DefaultRaycastLayers && (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.gameObject.layer == 2 && layerMask == DefaultRaycastLayers) continue;
                // As in Unity, a ray that starts inside a collider does not hit it.
                if (c.bounds.Contains(ray.origin)) continue;
                if (c.bounds.IntersectRay(ray, out float d) && d <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = Vector3.up });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray, out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            RaycastHit[] all = RaycastAll(ray, maxDistance, layerMask);
            hit = all.FirstOrDefault();
            return all.Length > 0;
        }

        /// <summary>Trigger enter/stay/exit between a collider with a Rigidbody and a trigger collider.</summary>
        internal static void Step()
        {
            List<Collider> live = Live().ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in live.Where(c => c.isTrigger))
                foreach (Collider b in live)
                {
                    if (a == b || a.gameObject == b.gameObject) continue;
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (b.isTrigger && b.attachedRigidbody == null) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add((a, b));
                }
            foreach ((Collider a, Collider b) p in now)
            {
                string msg = touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
                Tell(p.a, msg, p.b); Tell(p.b, msg, p.a);
            }
            foreach ((Collider a, Collider b) p in touching.Where(p => !now.Contains(p)).ToList())
            {
                Tell(p.a, "OnTriggerExit", p.b); Tell(p.b, "OnTriggerExit", p.a);
            }
            touching.Clear();
            foreach ((Collider, Collider) p in now) touching.Add(p);
        }

        static void Tell(Collider c, string msg, Collider other)
        {
            if (c.destroyed || other.destroyed) return;
            foreach (MonoBehaviour mb in c.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (mb.isActiveAndEnabled) Engine.Call(mb, msg, other);
        }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class TextMesh : Component { public string text; }

    public class ParticleSystem : Component { }


    /// <summary>A perspective camera on a 1920x1080 screen; ScreenPointToRay and WorldToScreenPoint agree.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, orthographicSize = 5f;
        public bool orthographic;
        public static Camera main => Engine.LiveObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        float TanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 p)
        {
            float nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1;
            if (orthographic)
                return new Ray(transform.position + transform.rotation * new Vector3(nx * orthographicSize * Aspect, ny * orthographicSize, 0), transform.forward);
            Vector3 dir = new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1);
            return new Ray(transform.position, transform.rotation * dir);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            if (orthographic)
                return new Vector3((l.x / (orthographicSize * Aspect) + 1) / 2 * Screen.width, (l.y / orthographicSize + 1) / 2 * Screen.height, l.z);
            if (Math.Abs(l.z) < 1e-6f) l.z = 1e-6f;
            float nx = l.x / l.z / (TanHalf * Aspect), ny = l.y / l.z / TanHalf;
            return new Vector3((nx + 1) / 2 * Screen.width, (ny + 1) / 2 * Screen.height, l.z);
        }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    /// <summary>As the engine does, the player's resolution, screen mode and quality level are kept in PlayerPrefs for the next run.</summary>
    public static class Screen
    {
        public static int width { get; private set; } = PlayerPrefs.GetInt("Screenmanager Resolution Width", 1920);
        public static int height { get; private set; } = PlayerPrefs.GetInt("Screenmanager Resolution Height", 1080);
        static bool full = PlayerPrefs.GetInt("Screenmanager Is Fullscreen mode", 1) == 1;
        public static bool fullScreen { get => full; set { full = value; PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", value ? 1 : 0); } }
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        /// <summary>
        /// This stub always offers these three resolutions at a fixed refresh rate, while Unity
        /// lists the ones the display supports.
        /// </summary>
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
        public static void SetResolution(int w, int h, bool full)
        {
            width = w; height = h; fullScreen = full;
            PlayerPrefs.SetInt("Screenmanager Resolution Width", w);
            PlayerPrefs.SetInt("Screenmanager Resolution Height", h);
        }
    }

    public static class QualitySettings
    {
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int level = PlayerPrefs.GetInt("UnityGraphicsQuality", 3);
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int i) { level = i; PlayerPrefs.SetInt("UnityGraphicsQuality", i); }
        public static int vSyncCount { get; set; } = 1;
    }

    public enum CursorMode { Auto, ForceSoftware }
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        /// <summary>The name of the cursor texture last set (null for the default cursor).</summary>
        public static string current { get; private set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { current = texture?.name; }
    }

    /// <summary>Keeps its parameters and the last state played.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>The parameters the controller declares (a rig's parameter set), as the host builds it.</summary>
        public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];
        public string lastState;
        public float speed = 1f;
        public void SetBool(string n, bool v) => values[n] = v;
        public void SetFloat(string n, float v) => values[n] = v;
        /// <summary>
        /// This stub stores a trigger as true and never clears it, so GetBool on its name stays
        /// true. Unity resets a trigger when a transition uses it.
        /// </summary>
        public void SetTrigger(string n) => values[n] = true;
        public bool GetBool(string n) => values.TryGetValue(n, out object v) && v is bool b && b;
        /// <summary>
        /// This stub only records the state's name; nothing is played and no parameter changes.
        /// </summary>
        public void Play(string state) => lastState = state;
    }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
    public class AnimatorControllerParameter { public string name; public AnimatorControllerParameterType type; }
    public class AnimationState { }

    /// <summary>Keeps its clip, volume and playing state; no sound is made.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float vol = 1f;
        /// <summary>Kept between 0 and 1, as the engine does.</summary>
        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
        public float pitch = 1f, time;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>The last clip played with PlayOneShot, and the volume it was played at.</summary>
        public AudioClip lastOneShot;
        public float lastOneShotVolume;
        /// <summary>
        /// Here isPlaying stays true until Stop, even for a clip that does not loop; in Unity it
        /// turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float scale) { lastOneShot = c; lastOneShotVolume = volume * scale; }
    }
    public class AudioListener : Behaviour { }
}

namespace UnityEngine.Audio
{
    /// <summary>src/Footstep.cs imports this namespace and uses nothing in it.</summary>
    public class AudioMixer : Object { }
}

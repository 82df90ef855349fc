// Stand-in for the Unity engine (not Unity): the frame loop, the life cycle of behaviours, coroutines,
// Instantiate as a deep copy, and the registry of live objects. The host program drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly Scene DontDestroyScene = new Scene("DontDestroyOnLoad");
        internal static Scene ActiveScene = new Scene("boot");
        /// <summary>The scene new objects go into; null while the host builds prefabs (assets).</summary>
        internal static Scene CreationScene = ActiveScene;
        /// <summary>While a scene is built, Awake waits until the whole scene stands, as in Unity.</summary>
        static List<Component> deferred;
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Builders of the scenes' content, by scene name; registered by the host.</summary>
        public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
        /// <summary>Prefabs and other assets that Resources.Load serves, by path; registered by the host.</summary>
        public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        public static int FrameCount;
        public static float FixedStep = 0.02f;
        public static bool QuitRequested;

        internal static void Register(GameObject g) { if (g.sceneRef != null) all.Add(g); }
        /// <summary>The active objects at the top of the hierarchy, in the order they were made.</summary>
        public static IEnumerable<GameObject> Roots() => LiveObjects().Where(g => g.transform.parent == null && g.activeSelf);
        internal static IEnumerable<GameObject> LiveObjects() => all.Where(g => !g.destroyed).ToList();

        // ---- building prefabs and scenes (host side) ----
        /// <summary>Builds an asset (a prefab): its objects belong to no scene and get no messages.</summary>
        public static GameObject BuildPrefab(Func<GameObject> build)
        {
            Scene keep = CreationScene; CreationScene = null;
            try { return build(); } finally { CreationScene = keep; }
        }

        static void BuildScene(string name, Action builder)
        {
            Scene s = new Scene(name);
            foreach (GameObject g in LiveObjects().Where(g => g.sceneRef != DontDestroyScene)) DestroyNow(g);
            ActiveScene = CreationScene = s;
            deferred = new List<Component>();
            builder?.Invoke();
            List<Component> pending = deferred; deferred = null;
            s.isLoaded = true;
            foreach (Component c in pending) if (!c.destroyed) Awaken(c);
            SceneManager.RaiseLoaded(s);
        }

        public static void LoadSceneNow(string name)
        {
            if (!SceneBuilders.TryGetValue(name, out Action builder)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            BuildScene(name, builder);
        }

        // ---- life cycle ----
        internal static void OnComponentAdded(Component c)
        {
            if (c.go.IsAsset) return;
            if (deferred != null) { deferred.Add(c); return; }
            Awaken(c);
        }

        static void Awaken(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken && c.go.activeInHierarchy)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject g, bool wasActive, bool fromParent = false)
        {
            if (g.IsAsset) return;
            bool now = g.activeInHierarchy;
            if (now == wasActive) return;
            foreach (Transform t in g.transform.SelfAndDescendants().ToList())
            {
                if (t != g.transform && !t.gameObject.activeSelfFlag) continue;
                if (t != g.transform && !IsUnderActiveChain(t, g.transform)) continue;
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed) continue;
                    if (now)
                    {
                        if (deferred != null && !mb.awoken) continue;
                        if (!mb.awoken) { Awaken(mb); continue; }
                        if (mb.enabled) Call(mb, "OnEnable");
                    }
                    else
                    {
                        if (!mb.awoken) continue;
                        foreach (Routine r in mb.routines) r.stopped = true;
                        if (mb.enabled) Call(mb, "OnDisable");
                    }
                }
            }
        }

        static bool IsUnderActiveChain(Transform t, Transform top)
        {
            for (Transform p = t; p != top; p = p.parent) if (!p.gameObject.activeSelfFlag) return false;
            return true;
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (!(b is MonoBehaviour mb) || b.go.IsAsset) return;
            // The game object's activeInHierarchy is not checked before OnEnable or OnDisable is
            // called here, unlike Unity, which calls OnEnable only when the object is also active
            // in the hierarchy.
            if (!mb.awoken) { if (value) Awaken(mb); return; }
            Call(mb, value ? "OnEnable" : "OnDisable");
        }

        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(t, name)] = m;
        }

        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
                if (r is IEnumerator e && (name == "Start" || m.ReturnType == typeof(IEnumerator))) StartRoutine(mb, e);
                return r;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); return null; }
        }

        internal static void Send(GameObject g, string name, object value)
        {
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) if (!mb.destroyed) Call(mb, name, value);
        }

        static IEnumerable<MonoBehaviour> Running() =>
            LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
                .Where(mb => !mb.destroyed && mb.enabled && mb.awoken).ToList();

        /// <summary>Runs one frame: Start, physics triggers, Update, coroutines, LateUpdate, destruction.</summary>
        public static void Frame()
        {
            // FixedUpdate is never called on any behaviour in this frame loop, unlike Unity, which
            // calls it before each physics step.
            FrameCount++;
            foreach (MonoBehaviour mb in Running()) if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
            AI.NavMeshAgent.StepAll();
            Physics.Step();
            foreach (MonoBehaviour mb in Running()) if (!mb.destroyed && mb.isActiveAndEnabled && mb.started) Call(mb, "Update");
            foreach (MonoBehaviour mb in LiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                mb.routines.RemoveAll(r => r.stopped);
                // As in Unity, the coroutine whose wait began first is looked at first.
                foreach (Routine r in mb.routines.OrderBy(r => r.since).ToList()) if (!mb.destroyed) r.Step();
                mb.routines.RemoveAll(r => r.stopped);
            }
            foreach (MonoBehaviour mb in Running()) if (!mb.destroyed && mb.isActiveAndEnabled && mb.started) Call(mb, "LateUpdate");
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList()) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            SceneManager.Step();
            Input.EndFrame();
            // Time moves on by the same FixedStep (0.02 s by default) every frame, unlike Unity,
            // where Time.time follows real elapsed time.
            Time.Advance(FixedStep);
        }

        // ---- coroutines ----
        public sealed class Routine
        {
            internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            internal MonoBehaviour owner;
            internal bool stopped;
            internal float waitUntil = -1;
            internal Routine waitFor;
            internal AsyncOperation waitOp;
            /// <summary>When its current wait began (a count of waits), so that earlier waits are looked at first.</summary>
            internal long since;
            static long waits;

            internal void Step()
            {
                if (stopped) return;
                if (waitUntil >= 0) { if (Time.time < waitUntil - 1e-4f) return; waitUntil = -1; }
                if (waitFor != null) { if (!waitFor.stopped) return; waitFor = null; }
                if (waitOp != null) { if (!waitOp.isDone) return; waitOp = null; }
                while (stack.Count > 0)
                {
                    IEnumerator top = stack.Peek();
                    bool more;
                    try { more = top.MoveNext(); }
                    catch (Exception ex) { Debug.LogException(ex); stopped = true; return; }
                    if (stopped) return;
                    if (!more) { stack.Pop(); continue; }
                    object y = top.Current;
                    // A WaitUntil still waiting is the same wait; anything else the routine yields is a new one.
                    if (!(top is CustomYieldInstruction)) since = ++waits;
                    switch (y)
                    {
                        case WaitForSeconds w: waitUntil = Time.time + w.seconds; return;
                        case Coroutine c: waitFor = c.routine; return;
                        case AsyncOperation op: waitOp = op; return;
                        case IEnumerator e: stack.Push(e); if (e is CustomYieldInstruction ci && !ci.keepWaiting) { stack.Pop(); continue; } return;
                        // Anything not handled above, including null, WaitForEndOfFrame and
                        // WaitForFixedUpdate, resumes on the next frame's coroutine pass. In
                        // Unity, WaitForEndOfFrame resumes later in the same frame.
                        default: return;
                    }
                }
                stopped = true;
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator e)
        {
            Routine r = new Routine { owner = mb };
            r.stack.Push(e);
            Coroutine c = new Coroutine { routine = r };
            if (!mb.isActiveAndEnabled)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                r.stopped = true; return c;
            }
            mb.routines.Add(r);
            r.Step();
            return c;
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, float t) => destroyQueue.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject g)
            {
                foreach (Transform t in g.transform.SelfAndDescendants().Reverse().ToList())
                {
                    foreach (Component c in t.gameObject.components.ToList()) DestroyComponent(c);
                    t.gameObject.destroyed = true;
                }
                g.transform.parent?.children.Remove(g.transform);
                all.RemoveAll(x => x.destroyed);
            }
            else if (obj is Transform) DestroyNow(((Transform)obj).gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.go.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && mb.awoken)
            {
                foreach (Routine r in mb.routines) r.stopped = true;
                if (mb.enabled && c.go.activeInHierarchy) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- finding ----
        internal static IEnumerable<Object> FindObjects(Type t) => t == typeof(GameObject)
            ? LiveObjects().Where(g => g.activeInHierarchy).Cast<Object>()
            : LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed && t.IsInstanceOfType(c)).Cast<Object>();

        internal static GameObject FindGameObject(string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            foreach (GameObject g in LiveObjects())
            {
                if (g.name != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
                Transform t = g.transform; bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t.parent; ok = t != null && t.name == parts[i]; }
                if (ok && (!path.StartsWith("/") || t.parent == null)) return g;
            }
            return null;
        }

        // ---- Instantiate: a deep copy whose references inside the copy point at the copy ----
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // An asset that is neither a GameObject nor a Component, such as a Material or a
            // ScriptableObject, comes back as the same instance. Unity returns a new copy of it.
            if (src == null) return original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Scene keep = CreationScene;
            CreationScene = parent != null ? parent.gameObject.sceneRef : ActiveScene;
            List<Component> created = new List<Component>();
            GameObject copy = CopyTree(src, null, map, created);
            CreationScene = keep;
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map);
            Transform tr = copy.transform;
            if (parent != null) tr.SetParent(parent, false);
            if (position.HasValue) tr.position = position.Value;
            if (rotation.HasValue) tr.rotation = rotation.Value;
            copy.name = src.name + "(Clone)";
            if (copy.sceneRef != null)
            {
                if (deferred != null) deferred.AddRange(created);
                else foreach (Component c in created) if (!c.destroyed) Awaken(c);
            }
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> created)
        {
            GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.activeSelfFlag = src.activeSelfFlag;
            map[src] = g; map[src.transform] = g.transform;
            if (parent != null) { g.transform.SetParent(parent, false); }
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components.Skip(1))
            {
                if (c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType());
                g.AddInternal(n);
                map[c] = n; created.Add(n);
            }
            foreach (Transform child in src.transform.children.ToList())
                if (!child.destroyed) CopyTree(child.gameObject, g.transform, map, created);
            return g;
        }

        /// <summary>As Unity's serializer leaves them: a script's serialized strings, lists and arrays are never null.</summary>
        internal static void SerializedDefaults(Component c)
        {
            // Only null strings, arrays and List<T> fields are filled here. Unity also gives null
            // fields of a [Serializable] class type a new instance.
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null);

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f) || t.Assembly == typeof(Engine).Assembly && !f.IsStatic && !f.IsInitOnly)
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case string _: return v;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    IList nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) nl.Add(CopyValue(e, map));
                    return nl;
                case Events.UnityEventBase ev: return ev.CloneFor(map);
                // An instance of a plain [Serializable] class is shared with the original rather
                // than copied, unlike Unity's Instantiate, which copies such values.
                default: return v;
            }
        }
    }
}

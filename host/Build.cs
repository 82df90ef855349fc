// Helpers that build objects as the game's scenes and prefabs would hold them.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Build
    {
        public static GameObject Obj(string name, Transform parent = null, string tag = null)
        {
            GameObject g = new GameObject(name);
            if (parent != null) g.transform.SetParent(parent, false);
            if (tag != null) g.tag = tag;
            return g;
        }

        public static T Add<T>(this GameObject g) where T : Component => g.AddComponent<T>();

        public static GameObject At(this GameObject g, float x, float y, float z) { g.transform.position = new Vector3(x, y, z); return g; }

        /// <summary>A box collider of the given size on the object.</summary>
        public static GameObject Box(this GameObject g, float x, float y, float z, bool trigger = false)
        {
            BoxCollider c = g.Add<BoxCollider>();
            c.size = new Vector3(x, y, z);
            c.isTrigger = trigger;
            return g;
        }

        /// <summary>An object (a page, panel or popup) that stands closed in the prefab until the scripts open it.</summary>
        public static Transform Closed(Transform parent, string name, out GameObject closed)
        {
            closed = Obj(name, parent);
            closed.SetActive(false);
            return closed.transform;
        }

        public static Text Label(Transform parent, string name, string text = "")
        {
            Text t = Obj(name, parent).Add<Text>();
            t.text = text;
            return t;
        }

        /// <summary>A button wired to a handler, as the scene's inspector would wire it.</summary>
        public static Button Btn(Transform parent, string name, UnityEngine.Object target, string method, object arg = null)
        {
            GameObject g = Obj(name, parent);
            g.Add<Image>();
            Button b = g.Add<Button>();
            if (target != null) b.onClick.AddPersistentListener(target, method, arg);
            return b;
        }

        public static void Wire(this Button b, UnityEngine.Object target, string method, object arg = null) => b.onClick.AddPersistentListener(target, method, arg);

        /// <summary>
        /// Gives each public field (objects made for GameObject fields start inactive) of the component that is still empty what the prefab would hold: a
        /// child object named after the field (with the field's component), or the script of that type
        /// on the same root. Arrays and lists are left to the caller.
        /// </summary>
        public static void Fill(Component c, Transform under, params string[] skip)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                if (skip.Contains(f.Name) || f.Name.StartsWith("current") || f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t.IsArray && typeof(Component).IsAssignableFrom(t.GetElementType())) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t == typeof(GameObject))
                {
                    // Panels, popups and the like stand closed in the prefab until the scripts open them.
                    Closed(under, f.Name, out GameObject g);
                    f.SetValue(c, g);
                }
                else if (typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(Component).Assembly)
                {
                    Component mine = c.transform.root.GetComponentsInChildren<Component>(true).FirstOrDefault(t.IsInstanceOfType);
                    if (mine != null) f.SetValue(c, mine);
                }
                else if (t == typeof(Transform)) f.SetValue(c, Obj(f.Name, under).transform);
                else if (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Component).Assembly && !t.IsAbstract)
                    f.SetValue(c, Obj(f.Name, under).AddComponent(t));
                else if (t == typeof(Material) || t == typeof(Sprite) || t == typeof(AudioClip) || t == typeof(Texture2D))
                    f.SetValue(c, Resources.Load(f.Name, t));
            }
        }
    }
}

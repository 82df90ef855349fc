// Stand-in for the Unity engine (not Unity): UI elements, events and the event system. Nothing is drawn;
// the host prints the active texts and buttons and clicks buttons by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        /// <summary>Listeners set up as a scene or prefab would (target and method), copied with the object.</summary>
        internal readonly List<(Object target, string method, object arg)> persistent = new List<(Object, string, object)>();
        public void AddPersistentListener(Object target, string method, object arg = null) => persistent.Add((target, method, arg));
        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var p in persistent) copy.persistent.Add((map.TryGetValue(p.target, out Object t) ? t : p.target, p.method, p.arg is Object a && map.TryGetValue(a, out Object m) ? m : p.arg));
            return copy;
        }
        protected void InvokePersistent(object value)
        {
            foreach (var p in persistent.ToList())
            {
                if (p.target == null) continue;
                MonoBehaviour mb = p.target as MonoBehaviour;
                // Only listeners whose target is a MonoBehaviour, or a GameObject's SetActive, do
                // anything in this stub; Unity calls any persistent listener's method.
                if (mb != null) Engine.Call(mb, p.method, p.arg ?? value);
                else if (p.target is GameObject g && p.method == "SetActive") g.SetActive((bool)(p.arg ?? value));
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void Invoke() => InvokePersistent(null);
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 v) => InvokePersistent(v);
    }
}

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition, sizeDelta;
    }
    public class Canvas : Behaviour { }
    public class GUIStyle { public bool richText; public GUIStyle() { } public GUIStyle(GUIStyle s) { } }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }
    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public virtual void Select() { EventSystems.EventSystem.current?.SetSelectedGameObject(gameObject); }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>What a mouse click on this button does.</summary>
        public void Press() { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0, maxValue = 1;
        public bool wholeNumbers;
        float v;
        public float value
        {
            get => v;
            set { float n = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue); if (n == v) return; v = n; onValueChanged.Invoke(n); }
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        string t = "";
        public string text { get => t; set { t = value ?? ""; onValueChanged.Invoke(t); } }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();
        /// <summary>The UI element under the mouse, as the host sets it.</summary>
        public static GameObject PointerOver;
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject g) { currentSelectedGameObject = g; }
    }
}

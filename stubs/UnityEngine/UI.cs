// Stand-in for the Unity engine (not Unity): UI elements, events and the event system. Nothing is drawn;
// the host prints the active texts and buttons and clicks buttons by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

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
                if (mb != null) Engine.Call(mb, p.method, p.arg ?? value);
                else if (p.target is GameObject g && p.method == "SetActive") g.SetActive((bool)(p.arg ?? value));
            }
        }
        public int GetPersistentEventCount() => persistent.Count;
        public void RemoveAllListeners() { ClearRuntime(); }
        protected abstract void ClearRuntime();
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) => listeners.Add(a);
        public void RemoveListener(UnityAction a) => listeners.Remove(a);
        protected override void ClearRuntime() => listeners.Clear();
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction a in listeners.ToList()) a();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => listeners.Add(a);
        public void RemoveListener(UnityAction<T0> a) => listeners.Remove(a);
        protected override void ClearRuntime() => listeners.Clear();
        public void Invoke(T0 v)
        {
            InvokePersistent(v);
            foreach (UnityAction<T0> a in listeners.ToList()) a(v);
        }
    }
}

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition, sizeDelta, pivot, anchorMin, anchorMax, offsetMin, offsetMax;
        public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);
    }
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class Canvas : Behaviour { public RenderMode renderMode; public int sortingOrder; public Camera worldCamera; public float scaleFactor = 1; }
    public class CanvasGroup : Behaviour { public float alpha = 1; public bool interactable = true, blocksRaycasts = true; }
    public class GUIStyle { public int fontSize; public bool richText; public GUIStyle() { } public GUIStyle(GUIStyle s) { } }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
        public RectTransform rectTransform => (RectTransform)transform;
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color.a = alpha; }
    }
    public class MaskableGraphic : Graphic { }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public Font font;
        public TextAnchor alignment;
        public FontStyle fontStyle;
        public bool resizeTextForBestFit;
        public float lineSpacing = 1;
        public float preferredWidth => text.Length * fontSize * 0.5f;
        public float preferredHeight => fontSize * 1.2f;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Sprite overrideSprite { get => sprite; set => sprite = value; }
        public float fillAmount = 1f;
        public Type type;
        public bool preserveAspect;
    }
    public class RawImage : MaskableGraphic { public Texture texture; }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        public virtual void Select() { EventSystems.EventSystem.current?.SetSelectedGameObject(gameObject); }
        public bool IsInteractable() => interactable;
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
        public ToggleGroup group;
        bool on;
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
    }
    public class ToggleGroup : Behaviour { public bool allowSwitchOff; }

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
        public float normalizedValue => maxValue == minValue ? 0 : (v - minValue) / (maxValue - minValue);
    }

    public class Scrollbar : Selectable { public float value; public float size; }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition = 1, horizontalNormalizedPosition;
        public RectTransform content;
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public int characterLimit;
        public Text textComponent;
        string t = "";
        public string text { get => t; set { t = value ?? ""; onValueChanged.Invoke(t); } }
        public bool isFocused => false;
        public void ActivateInputField() { }
        public void DeactivateInputField() { }
    }

    public class Dropdown : Selectable
    {
        public class OptionData { public string text; public OptionData(string t) { text = t; } }
        public class DropdownEvent : UnityEvent<int> { }
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        int v;
        public int value { get => v; set { v = value; onValueChanged.Invoke(value); } }
        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> o) => options.AddRange(o.Select(s => new OptionData(s)));
        public void RefreshShownValue() { }
    }

    public class LayoutElement : Behaviour { public float preferredHeight, preferredWidth; }
    public class CanvasScaler : Behaviour { }
    public class GraphicRaycaster : Behaviour { }
    public class Outline : Behaviour { public Color effectColor; }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { public Vector2 position; }
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData e); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }

    public class EventSystem : Behaviour
    {
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();
        /// <summary>The UI element under the mouse, as the host sets it.</summary>
        public static GameObject PointerOver;
        public GameObject currentSelectedGameObject { get; private set; }
        public GameObject firstSelectedGameObject;
        public bool sendNavigationEvents = true;
        public void SetSelectedGameObject(GameObject g) { currentSelectedGameObject = g; }
        public bool IsPointerOverGameObject() => PointerOver != null && PointerOver.activeInHierarchy;
        public bool IsPointerOverGameObject(int id) => IsPointerOverGameObject();
    }
}

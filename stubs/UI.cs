// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events):
// texts, images, buttons, sliders and scroll views that keep their state, and the pointer events
// that the host sends for touches. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RectTransform : Transform { }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> call) => listeners.Add(call);
        public void Invoke(T arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [NonSerialized] public readonly UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Selectable
    {
        [NonSerialized] public readonly UnityEvent<float> onValueChanged = new UnityEvent<float>();
        public float minValue, maxValue = 1;
        float current;

        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        /// <summary>
        /// Here this is a plain stored number. In Unity, reading horizontalNormalizedPosition is
        /// computed from where the content sits in its viewport, and setting it moves the content,
        /// so layout never changes the value in this stub.
        /// </summary>
        public float horizontalNormalizedPosition;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 delta;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

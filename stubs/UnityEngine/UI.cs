// Stand-in for the Unity engine's events, UI widgets and event system (not Unity itself); the host presses and sets them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T value);

    public abstract class UnityEventBase
    {
        protected List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners()
        {
            calls.Clear();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    public class UnityEvent<T> : UnityEventBase
    {
        public void AddListener(UnityAction<T> call)
        {
            calls.Add(call);
        }

        public void Invoke(T value)
        {
            foreach (UnityAction<T> call in calls.ToArray()) call(value);
        }

        // Raised only when the value changes
        internal void Set(ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            Invoke(value);
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class InputField : Behaviour
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1f;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float current;

        public float value
        {
            get { return current; }
            set { onValueChanged.Set(ref current, Mathf.Clamp(value, minValue, maxValue)); }
        }
    }

    public class Dropdown : Behaviour
    {
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        int current;

        public int value
        {
            get { return current; }
            // Not clamped to a range of options here, unlike Unity's Dropdown, which keeps the
            // value within its options.
            set { onValueChanged.Set(ref current, value); }
        }
    }

    public class Toggle : Behaviour
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool current;

        public bool isOn
        {
            get { return current; }
            set { onValueChanged.Set(ref current, value); }
        }
    }

    public class VerticalLayoutGroup : Behaviour
    {
        public RectOffset padding = new RectOffset();
    }
}

namespace UnityEngine.EventSystems
{
    // The host presses UI with its click command, never with a touch
    public class EventSystem : Behaviour
    {
        public bool IsPointerOverGameObject(int pointerId)
        {
            // Unity returns true when the pointer is over a UI object; this fixed false means no
            // touch is ever treated as a UI press.
            return false;
        }
    }
}

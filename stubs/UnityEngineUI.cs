// Stand-in for Unity's UI and events (UnityEngine.UI, UnityEngine.Events): plain values and listeners, nothing drawn.
using System;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action listeners;
        public void AddListener(Action call) => listeners += call;
        public void RemoveAllListeners() => listeners = null;
        public void Invoke() => listeners?.Invoke();
    }

    public class UnityEvent<T>
    {
        Action<T> listeners;
        public void AddListener(Action<T> call) => listeners += call;
        public void Invoke(T value) => listeners?.Invoke(value);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour { }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Behaviour
    {
        bool value = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>A change fires onValueChanged.</summary>
        public bool isOn
        {
            get => value;
            set
            {
                if (this.value == value) return;
                this.value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

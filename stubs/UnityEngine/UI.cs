// Stand-in for Unity's UI widgets and UnityEvent: their state and events only; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected List<Delegate> calls = new List<Delegate>();
        // Listeners added while a scene is built are the scene's own, set in the editor: they come
        // first, and RemoveAllListeners keeps them.
        int persistent;

        protected void Add(Delegate call)
        {
            if (Host.building != null) calls.Insert(persistent++, call);
            else calls.Add(call);
        }

        public void RemoveAllListeners() { calls.RemoveRange(persistent, calls.Count - persistent); }

        // A copied object gets its own event with the same listeners.
        internal UnityEventBase Copy()
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.calls = new List<Delegate>(calls);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void Invoke() { foreach (Delegate d in calls.ToArray()) ((UnityAction)d)(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in calls.ToArray()) ((UnityAction<T0>)d)(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize = 14;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }

    public class Toggle : MonoBehaviour
    {
        bool on = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        // A new value is reported to the listeners.
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : MonoBehaviour
    {
        float current;
        public float value { get { return current; } set { current = Math.Clamp(value, 0f, 1f); } }
    }

    public class InputField : MonoBehaviour
    {
        string current = "";
        public Text textComponent;
        public bool isFocused { get; private set; }

        // The typed text shows in the child Text, which is what a reader of the field sees.
        public string text
        {
            get { return current; }
            set
            {
                current = value;
                if (textComponent != null) textComponent.text = value;
            }
        }

        public void Select() { isFocused = true; }
        public void ActivateInputField() { isFocused = true; }
    }
}

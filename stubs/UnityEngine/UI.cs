// Stand-in for the game engine's UI, events and audio mixer (UnityEngine.UI, .EventSystems, .Events,
// .Audio), not the engine: a click reaches a handler only when the host delivers it.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            _calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in _calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            _calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in _calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour, EventSystems.IPointerClickHandler
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();

        public void OnPointerClick(EventSystems.PointerEventData eventData)
        {
            // Every click reaches the listeners here; Unity's Button ignores a click while it is
            // inactive or not interactable.
            onClick.Invoke();
        }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// Holds the values set on it; no sound plays.
    /// </summary>
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            // Any name is stored and true returned; Unity returns false for a parameter the mixer
            // does not expose.
            _values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return _values.TryGetValue(name, out value);
        }
    }
}

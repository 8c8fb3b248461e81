// Stand-in for the Unity engine's UI, events and event-system types (UnityEngine.UI,
// UnityEngine.Events, UnityEngine.EventSystems): plain holders of what the scripts set and read, and
// UnityEvent with runtime and persistent listeners (target, method name, optional argument).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.UI {
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic {
        public Sprite sprite;
        public float fillAmount = 1;
    }
    public class RawImage : Graphic { public Texture texture; }
    public class InputField : Behaviour { public string text = ""; }
    public class Slider : Behaviour {
        public float value;
        public float maxValue = 1;
    }
    public class Button : Behaviour {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public class ButtonClickedEvent : Events.UnityEvent { }
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public class UnityEvent {
        [Serializable] class PersistentCall {
            public Object target;
            public string methodName;
            public object argument;
        }
        List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        /// <summary>What a scene sets: a public method of the target, called with the argument if it takes one.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null) {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }
        public void Invoke() {
            foreach (var call in persistentCalls.ToList()) {
                if (call.target == null) continue;
                var method = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .First(m => m.Name == call.methodName && m.GetParameters().Length == (call.argument == null ? 0 : 1));
                Host.Call(call.target, method, call.argument == null ? null : new[] { call.argument });
            }
            foreach (var listener in listeners.ToList()) Host.Run(() => listener());
        }
        /// <summary>A copy for Instantiate: persistent calls with remapped targets, no runtime listeners.</summary>
        internal UnityEvent Copy(Func<object, object> remap) {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            copy.persistentCalls = persistentCalls.Select(c => new PersistentCall { target = (Object)remap(c.target), methodName = c.methodName, argument = c.argument }).ToList();
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems {
    public class PointerEventData {
        public GameObject pointerDrag;
    }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

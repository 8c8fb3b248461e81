// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// RectTransform, Behaviour, MonoBehaviour and the serialization attributes): Unity is not on these
// machines. Only the members that src/ and player/ use; the frame loop is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        [NonSerialized] internal bool destroyed;
        public virtual string name { get; set; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object o) { Host.Destroy(o); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object {
            // Only a GameObject can be cloned here, so a component passed as original fails the
            // cast. Unity clones that component's whole object and returns the copy of the
            // component.
            return (T)(Object)Host.Clone((GameObject)(Object)original, parent);
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public Transform transform { get; }

        public GameObject(string name) {
            this.name = name;
            // Unity gives a new GameObject a plain Transform. Here it is always a RectTransform,
            // which the cast in position relies on.
            transform = new RectTransform();
            Attach(transform);
            Host.roots.Add(this);
        }
        internal void Attach(Component c) { c.go = this; components.Add(c); }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value) {
            if (active == value) return;
            active = value;
            Host.Refresh(this);
        }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T AddComponent<T>() where T : Component, new() {
            var c = new T();
            Attach(c);
            Host.FillSerializedDefaults(c);
            Host.Refresh(this);
            return c;
        }
        /// <summary>Calls the method on every MonoBehaviour of this object, private ones too.</summary>
        public void SendMessage(string methodName, object value = null) {
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) {
                var m = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) continue;
                received = true;
                Host.Call(b, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
    }

    /// <summary>
    /// The object tree. Every GameObject's transform is a RectTransform; position is the parent's
    /// position plus anchoredPosition, a root starting at (0, Screen.height).
    /// </summary>
    public class Transform : Component {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        /// <summary>
        /// The anchoredPosition is kept, so the world position follows the new parent. Unity's
        /// SetParent keeps the world position by default.
        /// </summary>
        public void SetParent(Transform newParent) {
            Link(newParent);
            Host.Refresh(go);
        }
        /// <summary>Moves this under the new parent (null: a root) without the lifecycle calls.</summary>
        internal void Link(Transform newParent) {
            if (parentTransform != null) parentTransform.children.Remove(this); else Host.roots.Remove(go);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this); else Host.roots.Add(go);
        }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public void SetAsLastSibling() {
            var list = parentTransform != null ? parentTransform.children : null;
            // A root object is left where it is, while Unity also reorders root objects in the
            // scene.
            if (list == null) return;
            list.Remove(this);
            list.Add(this);
        }
        /// <summary>Finds a child by name, inactive ones too; "a/b" goes down one level per part.</summary>
        public Transform Find(string path) {
            Transform t = this;
            foreach (var part in path.Split('/')) {
                t = t.children.FirstOrDefault(c => c.go.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Vector3 position {
            get {
                // Anchors, pivot, rotation and scale play no part here, as they do in Unity.
                var own = ((RectTransform)this).anchoredPosition;
                Vector3 origin = parentTransform != null ? parentTransform.position : new Vector3(0, Screen.height, 0);
                return new Vector3(origin.x + own.x, origin.y + own.y, 0);
            }
        }
    }

    public sealed class RectTransform : Transform {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        [NonSerialized] internal bool awoken, started, live;
        [NonSerialized] internal readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        public MonoBehaviour() { Host.behaviours.Add(this); }
        /// <summary>Runs to the first yield at once; the host resumes it after the Updates of each frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            if (Host.Step(routine)) coroutines.Add(routine);
            return new Coroutine();
        }
    }

    public sealed class Coroutine { }
    public class YieldInstruction { }
    public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } }
    public abstract class CustomYieldInstruction {
        public abstract bool keepWaiting { get; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

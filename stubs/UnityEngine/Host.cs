// Stand-in for the Unity engine's player loop: the lifecycle (Awake, OnEnable, OnDisable, Start,
// Update, OnGUI, OnApplicationQuit), coroutines, Destroy at the end of the frame and Instantiate.
// player/ calls Frame once per command.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {
    public static class Host {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static IEnumerable<GameObject> Roots { get { return roots.ToList(); } }

        /// <summary>Runs a script callback; an exception is printed and the frame goes on.</summary>
        public static void Run(Action action) {
            try { action(); }
            catch (Exception e) {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine("Exception: " + e);
            }
        }
        internal static void Call(object target, MethodInfo method, object[] args) {
            Run(() => method.Invoke(target, args));
        }
        static void Call(MonoBehaviour b, string name) {
            for (var t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
                var m = t.GetMethod(name, Members | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) { Call(b, m, null); return; }
            }
        }

        /// <summary>Awake when first active, OnEnable / OnDisable on each change, down the hierarchy.</summary>
        internal static void Refresh(GameObject go) {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) {
                bool now = go.activeInHierarchy && !b.destroyed;
                if (now && !b.live) {
                    b.live = true;
                    if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                    if (b.live) Call(b, "OnEnable");
                } else if (!now && b.live) {
                    b.live = false;
                    Call(b, "OnDisable");
                    StopCoroutines(b);
                }
            }
            foreach (var child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        static void StopCoroutines(MonoBehaviour b) {
            foreach (var c in b.coroutines) (c as IDisposable)?.Dispose();
            b.coroutines.Clear();
        }
        internal static bool Step(IEnumerator routine) {
            bool more = false;
            Run(() => more = routine.MoveNext());
            if (!more) (routine as IDisposable)?.Dispose();
            return more;
        }
        /// <summary>
        /// Any other yielded value counts as done and the routine resumes next frame; a yielded
        /// IEnumerator is not run as a nested coroutine, unlike Unity, which runs it to its end
        /// first.
        /// </summary>
        static bool Done(object waitingFor) {
            if (waitingFor is AsyncOperation op) return op.isDone;
            if (waitingFor is CustomYieldInstruction c) return !c.keepWaiting;
            return true;
        }

        /// <summary>One frame: audio, Start and Update, coroutines, OnGUI, then the frame's Destroys.</summary>
        public static void Frame() {
            AudioSource.Tick(Time.deltaTime);
            var list = behaviours.ToList();
            foreach (var b in list) {
                if (!b.live || !b.enabled) continue;
                if (!b.started) { b.started = true; Call(b, "Start"); }
            }
            foreach (var b in list) {
                if (b.live && b.enabled && b.started) Call(b, "Update");
            }
            foreach (var b in behaviours.ToList()) {
                foreach (var routine in b.coroutines.ToList()) {
                    if (!b.live || !b.coroutines.Contains(routine) || !Done(routine.Current)) continue;
                    if (!Step(routine)) b.coroutines.Remove(routine);
                }
            }
            // OnGUI is called once per frame here, while Unity may call it several times a frame,
            // once per GUI event.
            foreach (var b in behaviours.ToList()) {
                if (b.live && b.enabled) Call(b, "OnGUI");
            }
            Input.EndFrame();
            var queue = destroyQueue.ToList();
            destroyQueue.Clear();
            foreach (var o in queue) DestroyNow(o);
        }

        /// <summary>
        /// Only OnApplicationQuit is sent; Unity then also disables and destroys every object,
        /// which this stub does not.
        /// </summary>
        public static void Quit() {
            foreach (var b in behaviours.ToList()) {
                if (b.live) Call(b, "OnApplicationQuit");
            }
        }

        internal static void Destroy(Object o) {
            if (!ReferenceEquals(o, null) && !destroyQueue.Contains(o)) destroyQueue.Add(o);
        }
        /// <summary>
        /// No OnDestroy is called: a GameObject's scripts get only OnDisable, and a lone destroyed
        /// component is just marked and stays in the behaviour list, while Unity calls OnDestroy
        /// and removes it.
        /// </summary>
        static void DestroyNow(Object o) {
            if (o.destroyed) return;
            if (o is GameObject go) {
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform); else roots.Remove(go);
                MarkDestroyed(go);
            } else {
                o.destroyed = true;
            }
        }
        static void MarkDestroyed(GameObject go) {
            foreach (var child in go.transform.children.ToList()) MarkDestroyed(child.gameObject);
            foreach (var c in go.components) {
                if (c is MonoBehaviour b) {
                    if (b.live) { b.live = false; Call(b, "OnDisable"); }
                    StopCoroutines(b);
                    behaviours.Remove(b);
                }
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        static bool Serialized(FieldInfo f) {
            if (f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            // The engine's own components keep all their state; scripts keep public and [SerializeField] fields.
            bool engine = f.DeclaringType.Namespace != null && f.DeclaringType.Namespace.StartsWith("UnityEngine");
            return engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }
        static IEnumerable<FieldInfo> SerializedFields(Type type) {
            for (var t = type; t != typeof(Component); t = t.BaseType) {
                foreach (var f in t.GetFields(Members | BindingFlags.DeclaredOnly)) {
                    if (Serialized(f)) yield return f;
                }
            }
        }
        /// <summary>As Unity's serializer does, serialized events and strings are never left null.</summary>
        internal static void FillSerializedDefaults(Component c) {
            foreach (var f in SerializedFields(c.GetType())) {
                if (f.GetValue(c) != null) continue;
                if (typeof(UnityEvent).IsAssignableFrom(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
            }
        }

        /// <summary>
        /// Clones the hierarchy with every component. Serialized fields are copied, and a reference to an
        /// object inside the hierarchy points to its clone, in persistent listeners too.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent) {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            var clone = CloneTree(original, original.name + "(Clone)", map, pairs);
            foreach (var pair in pairs) {
                foreach (var f in SerializedFields(pair.Key.GetType())) {
                    f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                }
            }
            clone.transform.SetParent(parent);
            return clone;
        }
        static GameObject CloneTree(GameObject original, string name, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs) {
            var clone = new GameObject(name);
            clone.active = original.active;
            map[original] = clone;
            foreach (var c in original.components) {
                Component copy = clone.transform;
                if (!(c is Transform)) {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    clone.Attach(copy);
                }
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (var child in original.transform.children) {
                CloneTree(child.gameObject, child.gameObject.name, map, pairs).transform.Link(clone.transform);
            }
            return clone;
        }
        static object Remap(object value, Dictionary<Object, Object> map) {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is UnityEvent e) return e.Copy(v => Remap(v, map));
            if (value is Array a) {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }
}

// Stand-in for the engine: object model (Object, Component, Behaviour, MonoBehaviour, GameObject, ScriptableObject).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        // Unity's rule: a destroyed object compares equal to null; a live one (even made with new) does not.
        public static bool operator ==(Object a, Object b) { bool la = Alive(a), lb = Alive(b); return la && lb ? ReferenceEquals(a, b) : la == lb; }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => o is Object other ? ReferenceEquals(this, other) : o == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => $"{name} ({GetType().Name})";

        public static void Destroy(Object obj) { PlayerLoop.DestroyLater(obj); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent);
        internal Object CloneShallow() { var o = (Object)MemberwiseClone(); o.destroyed = false; return o; }

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => GameObject.Search<T>(includeInactive);
    }

    public class ScriptableObject : Object { }

    public class Component : Object
    {
        [ThreadStatic] internal static GameObject adding;
        internal GameObject go;
        public Component() { go = adding; }
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }
        public T GetComponent<T>() => go == null ? default : go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go == null ? default : go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go == null ? new T[0] : go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true, pending, awakened, onEnabled, started;
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (go == null || !awakened || !go.activeInHierarchy) return;
                if (value && !onEnabled) { onEnabled = true; PlayerLoop.Call(this, "OnEnable"); }
                else if (!value && onEnabled) { onEnabled = false; PlayerLoop.Call(this, "OnDisable"); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var t = components.Contains(typeof(RectTransform)) ? (Transform)New(typeof(RectTransform)) : (Transform)New(typeof(Transform));
            this.components.Add(t);
            transform = t;
            all.Add(this);
            foreach (var c in components) AddComponent(c);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (was != activeInHierarchy) PlayerLoop.Propagate(this, !was);
        }

        internal Component New(Type type)
        {
            var saved = Component.adding;
            Component.adding = this;
            try { return (Component)Activator.CreateInstance(type, true); }
            finally { Component.adding = saved; }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) transform = transform.ReplaceWith((RectTransform)New(type));
                return transform;
            }
            var c = New(type);
            components.Add(c);
            if (c is Behaviour b) PlayerLoop.Register(b, true);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default; }
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(this, found, includeInactive);
            return found.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> found, bool includeInactive)
        {
            found.AddRange(g.components.OfType<T>());
            foreach (var child in g.transform.children)
                if (includeInactive || child.go.activeSelfField) Collect(child.go, found, includeInactive);
        }
        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var g in child.go.Subtree()) yield return g;
        }

        internal static T[] Search<T>(bool includeInactive) where T : Object
        {
            var found = new List<T>();
            foreach (var g in all.ToArray())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                if (g is T gt) found.Add(gt);
                found.AddRange(g.components.OfType<T>());
            }
            return found.ToArray();
        }

        /// <summary>
        /// Any tag string is accepted and an unknown one just yields null, unlike Unity, which
        /// throws for a tag that is not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        /// <summary>
        /// The name is compared whole, so a path such as "Parent/Child" finds nothing here, while
        /// Unity reads a slash as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    // Instantiate: deep clone of a hierarchy; references into the cloned subtree point at the clones.
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (root == null) { var o = original.CloneShallow(); o.name = original.name + "(Clone)"; return o; }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(GameObject from, GameObject to)>();
            foreach (var g in root.Subtree())
            {
                var c = new GameObject(g == root ? g.name + "(Clone)" : g.name, g.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
                c.tag = g.tag; c.layer = g.layer; c.activeSelfField = g.activeSelfField;
                map[g] = c; map[g.transform] = c.transform;
                foreach (var comp in g.components.Skip(1))
                {
                    var cc = c.New(comp.GetType());
                    c.components.Add(cc);
                    map[comp] = cc;
                }
                pairs.Add((g, c));
            }
            foreach (var (from, to) in pairs)
            {
                var p = from == root ? parent : (Transform)map[from.transform.parent];
                if (p != null) { to.transform.parentT = p; p.children.Add(to.transform); }
                to.transform.CopyFrom(from.transform);
                for (int i = 1; i < from.components.Count; i++)
                {
                    var src = from.components[i];
                    var dst = to.components[i];
                    CopyFields(src, dst, map);
                    if (src is Behaviour sb) { ((Behaviour)dst).enabledField = sb.enabledField; PlayerLoop.Register((Behaviour)dst, false); }
                }
            }
            var clone = (GameObject)map[root];
            if (clone.activeInHierarchy) PlayerLoop.Propagate(clone, true);
            return (Object)map[original];
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
        {
            // Every instance field is copied, including private ones without SerializeField,
            // whereas Unity's Instantiate copies only serialised fields and leaves the others at
            // their initial values.
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(src);
                    if (v is Delegate) continue;
                    f.SetValue(dst, Map(v, map, depth));
                }
        }

        static object Map(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Events.UnityEventBase e: return e.CloneWith(x => x != null && map.TryGetValue(x, out var mx) ? mx : x);
                case Array a:
                    var arr = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < arr.Length; i++) arr.SetValue(Map(arr.GetValue(i), map, depth), i);
                    return arr;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in l) list.Add(Map(item, map, depth));
                    return list;
                default:
                    // A [Serializable] plain class is copied by value, as the engine's serialisation does (to a depth of 10).
                    var t = v.GetType();
                    // Other reference values, such as a Dictionary, are returned as they are, so
                    // the clone shares the original's instance; Unity does not serialise
                    // dictionaries, so its clones do not share one.
                    if (!t.IsClass || (t.Attributes & System.Reflection.TypeAttributes.Serializable) == 0 || t.Namespace?.StartsWith("System") == true || depth > 10) return v;
                    var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                    CopyFields(v, copy, map, depth + 1);
                    return copy;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}

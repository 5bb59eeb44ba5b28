// Stand-in for the engine: the player loop (callbacks by reflection, coroutines, deferred destroy) and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // Stand-in only: driven by the player, one call of Frame() per frame.
    public static class PlayerLoop
    {
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Behaviour> pending = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Frame()
        {
            double now = Time.clock.Elapsed.TotalSeconds;
            Time.frameCount++;
            Input.NextFrame();

            var waiting = pending.ToArray();
            pending.Clear();
            foreach (var b in waiting) { b.pending = false; Activate(b); }
            foreach (var b in behaviours.ToArray())
                if (b.onEnabled && !b.started && !b.destroyed)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
                }

            if (now - Time.fixedTime > 1 / 3.0) Time.fixedTime = now - 1 / 3.0;
            while (Time.fixedTime + Time.fixedDeltaTime <= now)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                foreach (var b in behaviours.ToArray()) if (b.onEnabled && b.started && !b.destroyed) Call(b, "FixedUpdate");
            }

            foreach (var b in behaviours.ToArray()) if (b.onEnabled && b.started && !b.destroyed) Call(b, "Update");
            // OnGUI runs once per frame here, while Unity calls it once for each GUI event, often
            // several times a frame.
            foreach (var b in behaviours.ToArray()) if (b.onEnabled && b.started && !b.destroyed) Call(b, "OnGUI");

            // Coroutines resume after OnGUI here, and no LateUpdate is called, while in Unity a
            // yield return null resumes after Update, before LateUpdate and OnGUI.
            foreach (var c in coroutines.ToArray())
            {
                if (c.owner.destroyed) c.stopped = true;
                if (!c.Finished && c.frame != Time.frameCount && c.Ready) c.Step();
            }
            coroutines.RemoveAll(c => c.Finished);

            while (toDestroy.Count > 0)
            {
                var batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            behaviours.RemoveAll(b => b.destroyed);

            if (SceneManagement.SceneManager.requested >= 0)
            {
                int scene = SceneManagement.SceneManager.requested;
                SceneManagement.SceneManager.requested = -1;
                // Every object is destroyed on a scene change here, unlike Unity, which keeps
                // objects marked DontDestroyOnLoad.
                Reset();
                SceneManagement.SceneManager.sceneBuilder?.Invoke(scene);
            }
        }

        // Stand-in only: destroys every object (between scenes, and by tests).
        public static void Reset()
        {
            foreach (var g in GameObject.all.ToArray()) if (g.transform.parent == null) DestroyNow(g);
            foreach (var g in GameObject.all.ToArray()) DestroyNow(g);
            behaviours.Clear(); pending.Clear(); coroutines.Clear(); toDestroy.Clear();
        }

        internal static void Register(Behaviour b, bool deferred)
        {
            behaviours.Add(b);
            if (deferred) { b.pending = true; pending.Add(b); }
        }

        internal static object Call(Behaviour b, string name)
        {
            var type = b.GetType();
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; m == null && t != typeof(Behaviour); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = m;
            }
            try { return m?.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static void Activate(Behaviour b)
        {
            if (b.destroyed || b.pending || !b.go.activeInHierarchy) return;
            if (!b.awakened) { b.awakened = true; Call(b, "Awake"); }
            if (b.enabledField && !b.onEnabled && !b.destroyed && b.go.activeInHierarchy) { b.onEnabled = true; Call(b, "OnEnable"); }
        }

        // Activity of g in the hierarchy changed: OnEnable/OnDisable on it and on its active descendants.
        internal static void Propagate(GameObject g, bool on)
        {
            foreach (var b in g.components.OfType<Behaviour>().ToArray())
            {
                if (on) Activate(b);
                else
                {
                    if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
                    if (b is MonoBehaviour mb) StopCoroutines(mb);
                }
            }
            foreach (var child in g.transform.children.ToArray())
                if (child.go.activeSelfField) Propagate(child.go, on);
        }

        internal static void DestroyLater(Object o) { if ((object)o != null && !toDestroy.Contains(o)) toDestroy.Add(o); }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            switch (o)
            {
                case GameObject g:
                    var subtree = g.Subtree().ToList();
                    if (g.activeInHierarchy) Propagate(g, false);
                    foreach (var s in subtree)
                    {
                        foreach (var b in s.components.OfType<Behaviour>().ToArray()) if (b.awakened) Call(b, "OnDestroy");
                        foreach (var c in s.components) c.destroyed = true;
                        s.destroyed = true;
                        GameObject.all.Remove(s);
                    }
                    g.transform.parentT?.children.Remove(g.transform);
                    break;
                case Transform _:
                    break;
                case Behaviour b:
                    if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
                    if (b.awakened) Call(b, "OnDestroy");
                    b.go?.components.Remove(b);
                    b.destroyed = true;
                    break;
                case Component c:
                    c.go?.components.Remove(c);
                    c.destroyed = true;
                    break;
                default:
                    o.destroyed = true;
                    break;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, frame = Time.frameCount };
            c.stack.Push(routine);
            c.Step();
            if (!c.Finished) coroutines.Add(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner) { foreach (var c in coroutines) if (c.owner == (object)owner) c.stopped = true; }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal int frame;
        internal bool stopped;
        Func<bool> until;
        internal bool Finished => stopped || stack.Count == 0;
        internal bool Ready => until == null || until();

        // Runs the routine up to its next yield; a yielded IEnumerator runs to completion first.
        internal void Step()
        {
            until = null;
            while (!stopped && stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); stopped = true; return; }
                if (!more) { stack.Pop(); continue; }
                switch (top.Current)
                {
                    case IEnumerator nested: stack.Push(nested); continue;
                    case AsyncOperation op: until = () => op.isDone; return;
                    case Coroutine other: until = () => other.Finished; return;
                    // Any other yielded value resumes on the next frame, while Unity holds some
                    // yield instructions longer, such as WaitForSeconds for its time and
                    // WaitForEndOfFrame until the frame ends.
                    default: return;
                }
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
    }

    public static class Time
    {
        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static double fixedTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }
}

// Stand-in for the engine: UnityEngine.Events (UnityEvent, UnityAction).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        // Copy for Instantiate: a listener bound to an object of the cloned subtree is bound to its clone.
        internal UnityEventBase CloneWith(Func<object, object> map)
        {
            var e = (UnityEventBase)MemberwiseClone();
            e.calls = calls.Select(d => d.Target != null && map(d.Target) != d.Target ? Delegate.CreateDelegate(d.GetType(), map(d.Target), d.Method) : d).ToList();
            return e;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}

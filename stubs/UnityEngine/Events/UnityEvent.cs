// Stand-in for UnityEngine.Events (UnityAction, UnityEventBase, UnityEvent, UnityEvent<T0>): persistent calls (from the views) and runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A call a prefab or scene wires: a method of a component, found by name when the event fires.</summary>
    internal sealed class PersistentCall
    {
        internal readonly Object target;
        internal readonly string method;

        internal PersistentCall(Object target, string method)
        {
            this.target = target;
            this.method = method;
        }

        /// <summary>With the event's argument when the method takes one; not on a destroyed target.</summary>
        internal void Invoke(object[] args)
        {
            if (!target) return;
            if (Engine.Method(target.GetType(), method, args.Length) == null) args = new object[0];
            if (!Engine.Call(target, method, args)) Debug.LogError("The persistent call " + target.GetType().Name + "." + method + " has no method.");
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialized, so a copied event starts without them, as in Unity.
        [NonSerialized] private List<Delegate> calls;
        [NonSerialized] private List<PersistentCall> persistent;

        internal List<Delegate> Calls => calls ??= new List<Delegate>();
        internal List<PersistentCall> Persistent => persistent ??= new List<PersistentCall>();
        internal void Add(Delegate call) { if (call != null) Calls.Add(call); }
        internal void Remove(Delegate call) => Calls.RemoveAll(c => c.Equals(call));
        // The persistent calls first, then a snapshot of the listeners, so those added or removed during Invoke take effect next time.
        internal Delegate[] Snapshot(params object[] args)
        {
            foreach (var call in Persistent.ToArray()) call.Invoke(args);
            return Calls.ToArray();
        }

        public void RemoveAllListeners() => Calls.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (UnityAction c in Snapshot()) c(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Snapshot(arg0)) c(arg0); }
    }
}

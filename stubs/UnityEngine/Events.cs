// Stand-in for the engine's UnityEngine.Events module (UnityAction delegates and UnityEvent): a plain stand-in
// keeping runtime listeners in a list and calling them in order on Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();
        /// <summary>Number of runtime listeners currently added (for a host to read).</summary>
        public abstract int ListenerCount { get; }
    }

    /// <summary>Shared listener bookkeeping: Invoke works on a snapshot, so listeners may add or remove listeners.</summary>
    [Serializable]
    public abstract class UnityEventBase<TDelegate> : UnityEventBase where TDelegate : Delegate
    {
        // Runtime listeners are not serialized, so an Instantiate'd copy of the event starts without them (like the engine).
        [NonSerialized] private List<TDelegate> listeners;
        private List<TDelegate> List => listeners ??= new List<TDelegate>();
        protected void Add(TDelegate call) { if (call != null) List.Add(call); }
        protected void Remove(TDelegate call)
        {
            // The engine removes every registration of that exact delegate.
            List.RemoveAll(l => Equals(l, call));
        }
        protected TDelegate[] Snapshot() => List.ToArray();
        public override void RemoveAllListeners() => List.Clear();
        public override int ListenerCount => List.Count;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (var l in Snapshot()) l(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) { foreach (var l in Snapshot()) l(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase<UnityAction<T0, T1>>
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (var l in Snapshot()) l(arg0, arg1); }
    }
}

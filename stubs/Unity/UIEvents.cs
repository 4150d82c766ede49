// Stands in for UnityEngine.Events of the Unity engine: UnityAction and UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Holds runtime listeners only; the host wires the inspector's (persistent) handlers with AddListener.
    /// An event field is serialized, so Instantiate copies it, but its listeners are not: a clone gets a
    /// fresh empty event (Unity would re-point persistent listeners at the clone and drop runtime ones).
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase<TAction> where TAction : Delegate
    {
        [NonSerialized] private List<TAction> calls;

        private List<TAction> Calls => calls ?? (calls = new List<TAction>());

        public void AddListener(TAction call) => Calls.Add(call);

        public void RemoveListener(TAction call) => Calls.RemoveAll(c => c.Equals(call));

        public void RemoveAllListeners() => Calls.Clear();

        // A listener added or removed while the event runs counts from the next Invoke, as in Unity.
        // An exception leaves Invoke (the pointer event that caused it logs it).
        protected TAction[] Snapshot() => Calls.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke()
        {
            foreach (UnityAction call in Snapshot())
                call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Snapshot())
                call(arg0);
        }
    }
}

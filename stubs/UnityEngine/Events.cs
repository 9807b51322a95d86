// Stand-in for UnityEngine.Events (Unity does not run here): UnityEvent with runtime listeners and
// persistent (inspector) listeners, each with its call state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public enum UnityEventCallState { Off = 0, EditorAndRuntime = 1, RuntimeOnly = 2 }

    [Serializable]
    public abstract class UnityEventBase
    {
        internal sealed class Persistent
        {
            public Delegate call;
            public UnityEventCallState state = UnityEventCallState.RuntimeOnly;
        }
        internal readonly List<Persistent> persistent = new List<Persistent>();
        protected readonly List<Delegate> runtime = new List<Delegate>();

        public int GetPersistentEventCount() { return persistent.Count; }
        public void SetPersistentListenerState(int index, UnityEventCallState state) { persistent[index].state = state; }
        public void RemoveAllListeners() { runtime.Clear(); }
        internal void AddPersistent(Delegate call) { persistent.Add(new Persistent { call = call }); }
        /// <summary>A copy for a clone: persistent listeners rebound to the remapped targets, runtime ones dropped.</summary>
        internal UnityEventBase CloneWith(Func<Object, Object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var p in persistent)
            {
                var call = p.call.Target is Object o && !p.call.Method.IsStatic ? Delegate.CreateDelegate(p.call.GetType(), remap(o), p.call.Method) : p.call;
                copy.persistent.Add(new Persistent { call = call, state = p.state });
            }
            return copy;
        }

        protected void InvokeAll(params object[] args)
        {
            var calls = persistent.Where(p => p.state != UnityEventCallState.Off && (!(p.call.Target is Object o) || o != null)).Select(p => p.call)
                .Concat(runtime).ToArray();
            // Exceptions thrown by a listener come out wrapped in a TargetInvocationException,
            // because DynamicInvoke wraps them. Unity calls its listeners directly, without this
            // wrapper.
            foreach (var call in calls) call.DynamicInvoke(args.Take(call.Method.GetParameters().Length).ToArray());
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { runtime.Add(call); }
        public void RemoveListener(UnityAction call) { runtime.Remove(call); }
        public void Invoke() { InvokeAll(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { runtime.Add(call); }
        public void Invoke(T0 arg0) { InvokeAll(arg0); }
    }
}

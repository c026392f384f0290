// Stand-in for UnityEngine.Events (the Unity engine is not available here). A UnityEvent calls
// its persistent listeners (those the Inspector wired, added here through
// UnityEditor.Events.UnityEventTools and copied by Instantiate) then its runtime ones. As in the
// Inspector, a persistent listener may take the event's values, none, or a fixed argument.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    internal class PersistentCall
    {
        public Delegate method;
        public bool hasArgument;
        public object argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] internal List<Delegate> m_Calls = new List<Delegate>();

        public int GetPersistentEventCount() { return m_PersistentCalls.Count; }

        /// <summary>Removes the runtime listeners; the persistent ones stay, as in the engine.</summary>
        public void RemoveAllListeners() { m_Calls.Clear(); }

        internal void AddCall(Delegate call) { m_Calls.Add(call); }
        internal void RemoveCall(Delegate call) { m_Calls.Remove(call); }

        /// <summary>Calls every listener: a void or fixed-argument persistent call with its own arguments, the others with the event's.</summary>
        internal void InvokeAll(params object[] args)
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (call.hasArgument) Call(call.method, call.argument);
                else if (call.method is UnityAction action) action();
                else Call(call.method, args);
            }
            foreach (var call in m_Calls.ToArray())
                Call(call, args);
        }

        /// <summary>A listener's exception reaches the caller as itself, as in the engine.</summary>
        static void Call(Delegate call, params object[] args)
        {
            try { call.DynamicInvoke(args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }
        public void Invoke() { InvokeAll(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
        public void Invoke(T0 arg0) { InvokeAll(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { RemoveCall(call); }
        public void Invoke(T0 arg0, T1 arg1) { InvokeAll(arg0, arg1); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { RemoveCall(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { InvokeAll(arg0, arg1, arg2); }
    }
}

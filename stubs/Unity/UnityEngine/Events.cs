// Stand-in for UnityEngine.Events: UnityEvent with persistent calls (what a scene or prefab wires
// in the inspector; Instantiate remaps their targets) and runtime listeners (AddListener).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    /// <summary>One inspector-wired call: a method of an object, with the event's arguments or a fixed one.</summary>
    [Serializable]
    internal sealed class PersistentCall
    {
        public Delegate call;
        public object argument;
        public bool hasArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] internal List<Delegate> m_Listeners = new List<Delegate>();

        public void RemoveAllListeners() => Listeners.Clear();

        internal List<Delegate> Listeners => m_Listeners ??= new List<Delegate>();

        /// <summary>Wires a call as the inspector would (the host's scenes use it); Instantiate remaps its target.</summary>
        public void AddPersistentListener(Delegate call) => m_PersistentCalls.Add(new PersistentCall { call = call });

        /// <summary>Wires a call with a fixed argument, as the inspector's static parameter does.</summary>
        public void AddPersistentListener<TArg>(UnityAction<TArg> call, TArg argument) =>
            m_PersistentCalls.Add(new PersistentCall { call = call, argument = argument, hasArgument = true });

        protected void InvokeAll(object[] args)
        {
            foreach (PersistentCall p in m_PersistentCalls.ToList())
            {
                if (p.call.Target is Object o && o == null) continue;
                p.call.DynamicInvoke(p.hasArgument ? new[] { p.argument } : args.Take(p.call.Method.GetParameters().Length).ToArray());
            }
            // Runtime listeners run here even when their target object has been destroyed. Unity
            // skips such listeners, just as it skips the destroyed persistent targets above.
            foreach (Delegate d in Listeners.ToList()) d.DynamicInvoke(args);
        }

        internal static void Rethrow(System.Reflection.TargetInvocationException e) =>
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Listeners.Add(call);
        public void RemoveListener(UnityAction call) => Listeners.Remove(call);

        public void Invoke()
        {
            try { InvokeAll(Array.Empty<object>()); }
            catch (System.Reflection.TargetInvocationException e) { Rethrow(e); }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => Listeners.Remove(call);

        public void Invoke(T0 arg0)
        {
            try { InvokeAll(new object[] { arg0 }); }
            catch (System.Reflection.TargetInvocationException e) { Rethrow(e); }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Listeners.Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Listeners.Remove(call);

        public void Invoke(T0 arg0, T1 arg1)
        {
            try { InvokeAll(new object[] { arg0, arg1 }); }
            catch (System.Reflection.TargetInvocationException e) { Rethrow(e); }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => Listeners.Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => Listeners.Remove(call);

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            try { InvokeAll(new object[] { arg0, arg1, arg2 }); }
            catch (System.Reflection.TargetInvocationException e) { Rethrow(e); }
        }
    }
}

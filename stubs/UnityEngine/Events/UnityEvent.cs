// Stand-in for Unity's UnityEngine.Events.UnityAction and UnityEvent (engine stand-in, see README): stored (inspector) calls and runtime listeners kept and invoked.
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
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    // Stored calls (set in the inspector, here by the object table; copied by Instantiate) run first, then the
    // runtime listeners in the order they were added; a listener added or removed during Invoke takes effect on the next Invoke.
    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        sealed class PersistentCall
        {
            public Object target;
            public string method;
        }

        List<PersistentCall> persistentCalls = new List<PersistentCall>();
        // Runtime listeners are not copied by Instantiate.
        [NonSerialized] readonly List<Delegate> listeners = new List<Delegate>();

        protected void Add(Delegate listener) { if (listener != null) listeners.Add(listener); }
        protected void Remove(Delegate listener) { int i = listeners.IndexOf(listener); if (i >= 0) listeners.RemoveAt(i); }
        protected Delegate[] Snapshot() => listeners.ToArray();
        public void RemoveAllListeners() => listeners.Clear();

        internal virtual Type[] ArgumentTypes => Type.EmptyTypes;

        // A stored call: a method of the target taking the event's arguments, or none.
        internal bool AddPersistentCall(Object target, string method)
        {
            if (target == null || FindMethod(target.GetType(), method) == null) return false;
            persistentCalls.Add(new PersistentCall { target = target, method = method });
            return true;
        }

        MethodInfo FindMethod(Type type, string name)
        {
            const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, Declared, null, ArgumentTypes, null) ?? t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        protected void InvokePersistent(params object[] args)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (call.target == null) continue; // destroyed
                MethodInfo m = FindMethod(call.target.GetType(), call.method);
                try { m.Invoke(call.target, m.GetParameters().Length == 0 ? null : args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { InvokePersistent(); foreach (UnityAction a in Snapshot()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        internal override Type[] ArgumentTypes => new[] { typeof(T0) };
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) { InvokePersistent(arg0); foreach (UnityAction<T0> a in Snapshot()) a(arg0); }
    }
}

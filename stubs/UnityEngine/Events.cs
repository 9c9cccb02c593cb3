// Stand-in for the Unity engine (UnityEngine.Events): written from the game's calls; not Unity's code.
// UnityAction and UnityEvent with runtime listeners, and a UnityEvent's persistent listeners as prefab data holds
// them (m_PersistentCalls: target object, the target component's type name, a method without arguments).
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


    /// <summary>A persistent listener: the method named on the target (the component of that type when the target is its GameObject).</summary>
    [Serializable]
    internal class PersistentCall
    {
        [SerializeField] internal Object m_Target;
        [SerializeField] internal string m_TargetAssemblyTypeName;
        [SerializeField] internal string m_MethodName;

        internal void Invoke()
        {
            var target = this.m_Target;
            if (target is GameObject go) target = go.GetComponent(Serializer.FindType(this.m_TargetAssemblyTypeName.Split(',')[0].Trim()));
            if (target == null) return;
            var method = Messages.FindMethod(target.GetType(), this.m_MethodName, 0);
            if (method == null) { Debug.LogError("Persistent listener " + target.GetType().Name + "." + this.m_MethodName + " not found"); return; }
            try { method.Invoke(target, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
        }
    }

    [Serializable]
    internal class PersistentCallGroup
    {
        [SerializeField] internal List<PersistentCall> m_Calls = new List<PersistentCall>();
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> m_Calls = new List<Delegate>();
        [SerializeField] internal PersistentCallGroup m_PersistentCalls = new PersistentCallGroup();

        internal List<Delegate> Calls => m_Calls ?? (m_Calls = new List<Delegate>());
        internal void Add(Delegate d) { if (d != null) Calls.Add(d); }
        internal void Remove(Delegate d)
        {
            var calls = Calls;
            for (int i = calls.Count - 1; i >= 0; i--)
                if (Equals(calls[i], d)) { calls.RemoveAt(i); return; }
        }
        internal Delegate[] Snapshot() => Calls.ToArray();

        public void RemoveAllListeners() => Calls.Clear();
        public override string ToString() => base.ToString() + " " + GetType().FullName;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke()
        {
            foreach (var p in this.m_PersistentCalls.m_Calls.ToArray()) p.Invoke();
            foreach (UnityAction c in Snapshot()) c();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        /// <summary>
        /// Persistent listeners are never called here, only runtime ones. Unity's
        /// UnityEvent&lt;T0&gt; also invokes the persistent listeners set in prefab data.
        /// </summary>
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Snapshot()) c(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> c in Snapshot()) c(arg0, arg1); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0, T1, T2> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (UnityAction<T0, T1, T2> c in Snapshot()) c(arg0, arg1, arg2); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0, T1, T2, T3> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2, T3> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) { foreach (UnityAction<T0, T1, T2, T3> c in Snapshot()) c(arg0, arg1, arg2, arg3); }
    }
}

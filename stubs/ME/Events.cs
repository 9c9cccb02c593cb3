// Stand-in for the ME library (ME.Events): written from the game's calls; not the library's code.
using System;
using System.Collections.Generic;

namespace ME.Events {

    /// <summary>One registered listener with the place it was added from (for the console's event list).</summary>
    public class SimpleEventDebugItem {
        public Delegate action;
        public string trace;
    }

    public static class SimpleEventDebug {

        private static readonly List<SimpleEventDebugItem> items = new List<SimpleEventDebugItem>();

        internal static void Add(Delegate action) {
            lock (items) items.Add(new SimpleEventDebugItem { action = action, trace = new System.Diagnostics.StackTrace(2, false).ToString() });
        }

        internal static void Remove(Delegate action) {
            lock (items) {
                var i = items.FindIndex(x => Equals(x.action, action));
                if (i >= 0) items.RemoveAt(i);
            }
        }

        public static List<SimpleEventDebugItem> GetActions() {
            lock (items) return new List<SimpleEventDebugItem>(items);
        }

    }

    /// <summary>Listener list shared by the SimpleEvent classes; invocation runs over a copy, so listeners may add or remove during it.</summary>
    public abstract class SimpleEventBase<TAction> where TAction : Delegate {

        private readonly List<TAction> listeners = new List<TAction>();

        public void AddListener(TAction action) {
            if (action == null) return;
            this.listeners.Add(action);
            SimpleEventDebug.Add(action);
        }

        public void RemoveListener(TAction action) {
            if (this.listeners.Remove(action) == true) SimpleEventDebug.Remove(action);
        }

        public void RemoveAllListeners() {
            foreach (var l in this.listeners) SimpleEventDebug.Remove(l);
            this.listeners.Clear();
        }

        public int Count() {
            return this.listeners.Count;
        }

        protected TAction[] GetListeners() {
            return this.listeners.ToArray();
        }

    }

    public class SimpleEvent : SimpleEventBase<Action> {
        public void Invoke() { foreach (var l in this.GetListeners()) l(); }
    }

    public class SimpleEvent<T1> : SimpleEventBase<Action<T1>> {
        public void Invoke(T1 a1) { foreach (var l in this.GetListeners()) l(a1); }
    }

    public class SimpleEvent<T1, T2> : SimpleEventBase<Action<T1, T2>> {
        public void Invoke(T1 a1, T2 a2) { foreach (var l in this.GetListeners()) l(a1, a2); }
    }

    public class SimpleEvent<T1, T2, T3> : SimpleEventBase<Action<T1, T2, T3>> {
        public void Invoke(T1 a1, T2 a2, T3 a3) { foreach (var l in this.GetListeners()) l(a1, a2, a3); }
    }

    public class SimpleEvent<T1, T2, T3, T4> : SimpleEventBase<Action<T1, T2, T3, T4>> {
        public void Invoke(T1 a1, T2 a2, T3 a3, T4 a4) { foreach (var l in this.GetListeners()) l(a1, a2, a3, a4); }
    }

}

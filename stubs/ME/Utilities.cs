// Stand-in for the ME library (ME.Utilities, Coroutines, WeakReferenceInfo, StringUtilities, UAB.Zipper): written from the game's calls; not the library's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ME {

    /// <summary>Modes of the native fast sprite renderer.</summary>
    public enum RENDER_MODE {
        RE_DIRECT = 0,
        RE_DYNAMIC = 1,
    }

    /// <summary>Notified by pools when an item is handed out or given back.</summary>
    public interface IObjectPoolItem {
        void OnPoolGet();
        void OnPoolRelease();
    }

    public static class Utilities {

        /// <summary>
        /// Calls each(item, next) for every item and then callback once all items have called next.
        /// With syncMode (or forceWait) the next item starts only after the previous one called next; otherwise all
        /// start at once. With retActive the callback does not wait for the items: it is called once every item has
        /// been started.
        /// </summary>
        public static void CallInSequence<T>(Action callback, IEnumerable<T> collection, Action<T, Action> each, bool syncMode = false, bool forceWait = false, bool retActive = false) {
            var items = (collection == null ? new List<T>() : collection.ToList());
            if (items.Count == 0) {
                if (callback != null) callback();
                return;
            }

            if (retActive == true) {
                foreach (var item in items) each(item, () => { });
                if (callback != null) callback();
                return;
            }

            if (syncMode == true || forceWait == true) {
                var index = 0;
                Action next = null;
                next = () => {
                    if (index >= items.Count) {
                        if (callback != null) callback();
                        return;
                    }
                    var item = items[index++];
                    var called = false;
                    each(item, () => {
                        if (called == true) return;
                        called = true;
                        next();
                    });
                };
                next();
            } else {
                var left = items.Count;
                foreach (var item in items) {
                    var called = false;
                    each(item, () => {
                        if (called == true) return;
                        called = true;
                        if (--left == 0 && callback != null) callback();
                    });
                }
            }
        }

        public static void CallInSequence<T>(Action callback, bool syncMode, Action<T, Action> each, params T[] collection) {
            CallInSequence<T>(callback, (IEnumerable<T>)collection, each, syncMode);
        }

        public static void CallInSequence<T>(Action callback, Action<T, Action> each, IEnumerable<T> collection, bool syncMode = false) {
            CallInSequence<T>(callback, collection, each, syncMode);
        }

        /// <summary>The first T found on the object or one of its parents.</summary>
        public static T FindReferenceParent<T>(GameObject gameObject) where T : class {
            if (gameObject == null) return null;
            for (var tr = gameObject.transform; tr != null; tr = tr.parent) {
                var comp = tr.GetComponent<T>();
                if (comp != null) return comp;
            }
            return null;
        }

        public static System.Diagnostics.Stopwatch StartWatch() {
            return System.Diagnostics.Stopwatch.StartNew();
        }

    }

    /// <summary>Runs coroutines on a hidden object that lives across scenes, optionally grouped by an owner.</summary>
    public class Coroutines : MonoBehaviour {

        private static Coroutines runner;
        private readonly Dictionary<object, List<Coroutine>> byOwner = new Dictionary<object, List<Coroutine>>();
        private readonly List<NextFrameCall> nextFrame = new List<NextFrameCall>();

        private class NextFrameCall {
            public object key;
            public Delegate action;
            public object[] args;
            public int frame;
        }

        private static Coroutines GetRunner() {
            if (runner == null) {
                var go = new GameObject("[ME.Coroutines]");
                GameObject.DontDestroyOnLoad(go);
                runner = go.AddComponent<Coroutines>();
            }
            return runner;
        }

        public static Coroutine Run(IEnumerator routine) {
            return GetRunner().StartCoroutine(routine);
        }

        public static Coroutine Run(IEnumerator routine, object owner) {
            var r = GetRunner();
            var c = r.StartCoroutine(routine);
            if (owner != null) {
                List<Coroutine> list;
                if (r.byOwner.TryGetValue(owner, out list) == false) r.byOwner.Add(owner, list = new List<Coroutine>());
                list.Add(c);
            }
            return c;
        }

        public static void StopAll(object owner) {
            if (runner == null || owner == null) return;
            List<Coroutine> list;
            if (runner.byOwner.TryGetValue(owner, out list) == true) {
                foreach (var c in list) {
                    if (c != null) runner.StopCoroutine(c);
                }
                runner.byOwner.Remove(owner);
            }
        }

        /// <summary>Queues the delegates to run on the next frame; a delegate already queued under the same key runs once, with the latest arguments.</summary>
        public static void AccumulateRunNextFrame(object key, Delegate[] actions, object[] args) {
            var r = GetRunner();
            foreach (var action in actions) {
                var found = r.nextFrame.Find(x => Equals(x.key, key) && Equals(x.action, action));
                if (found != null) {
                    found.args = args;
                } else {
                    r.nextFrame.Add(new NextFrameCall { key = key, action = action, args = args, frame = Time.frameCount });
                }
            }
        }

        public void Update() {
            if (this.nextFrame.Count == 0) return;
            var frame = Time.frameCount;
            var due = this.nextFrame.FindAll(x => x.frame < frame);
            this.nextFrame.RemoveAll(x => x.frame < frame);
            foreach (var call in due) call.action.DynamicInvoke(call.args);
        }

    }

    /// <summary>Keeps weak references to registered objects, to count what is still alive (console memory commands).</summary>
    public static class WeakReferenceInfo {

        private class Entry {
            public WeakReference reference;
            public string typeName;
            public bool battle;
        }

        private static readonly List<Entry> entries = new List<Entry>();
        private static Dictionary<string, int> saved = new Dictionary<string, int>();

        public static void Register(object obj) {
            if (obj == null) return;
            lock (entries) entries.Add(new Entry { reference = new WeakReference(obj), typeName = obj.GetType().FullName });
        }

        /// <summary>Registers an object of the battle state under the type it stands for.</summary>
        public static void Register<T>(object obj) {
            if (obj == null) return;
            lock (entries) entries.Add(new Entry { reference = new WeakReference(obj), typeName = typeof(T).FullName, battle = true });
        }

        private static List<Entry> GetAlive() {
            lock (entries) {
                entries.RemoveAll(x => x.reference.IsAlive == false);
                return new List<Entry>(entries);
            }
        }

        private static Dictionary<string, int> CountByType() {
            var result = new Dictionary<string, int>();
            foreach (var e in GetAlive()) {
                int c;
                result.TryGetValue(e.typeName, out c);
                result[e.typeName] = c + 1;
            }
            return result;
        }

        public static int GetCount() {
            return GetAlive().Count;
        }

        public static void Save() {
            saved = CountByType();
        }

        /// <summary>Per type, how many more (or fewer) objects are alive than at the last Save.</summary>
        public static Dictionary<string, int> CompareTypenames() {
            var now = CountByType();
            var result = new Dictionary<string, int>();
            foreach (var kv in now) {
                int before;
                saved.TryGetValue(kv.Key, out before);
                if (kv.Value != before) result[kv.Key] = kv.Value - before;
            }
            foreach (var kv in saved) {
                if (now.ContainsKey(kv.Key) == false) result[kv.Key] = -kv.Value;
            }
            return result;
        }

        public static List<string> GetAliveTypes() {
            return GetAlive().Select(x => x.typeName).ToList();
        }

        public static List<string> GetAliveBattleTypes() {
            return GetAlive().Where(x => x.battle == true).Select(x => x.typeName).ToList();
        }

    }

    public static class StringUtilities {

        public static string UppercaseFirst(string s) {
            if (string.IsNullOrEmpty(s) == true) return string.Empty;
            return char.ToUpper(s[0]) + s.Substring(1);
        }

    }

}

namespace ME.UAB {

    /// <summary>Compresses bytes (gzip).</summary>
    public static class Zipper {

        public static byte[] ZipBytes(byte[] data) {
            using (var output = new System.IO.MemoryStream()) {
                using (var gzip = new System.IO.Compression.GZipStream(output, System.IO.Compression.CompressionLevel.Optimal, true)) {
                    gzip.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }

        public static byte[] UnzipBytes(byte[] data) {
            using (var input = new System.IO.MemoryStream(data))
            using (var gzip = new System.IO.Compression.GZipStream(input, System.IO.Compression.CompressionMode.Decompress))
            using (var output = new System.IO.MemoryStream()) {
                gzip.CopyTo(output);
                return output.ToArray();
            }
        }

    }

}

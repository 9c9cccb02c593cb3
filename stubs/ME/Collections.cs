// Stand-in for the ME library (ME.SimpleDictionary, ME.ListPool): written from the game's calls; not the library's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace ME {

    /// <summary>Small dictionary kept as two parallel lists in insertion order, so entries can also be read by index.</summary>
    public class SimpleDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>> {

        private readonly List<TKey> keys;
        private readonly List<TValue> values;
        private readonly IEqualityComparer<TKey> comparer;

        public SimpleDictionary() : this(4, null) { }

        public SimpleDictionary(int capacity) : this(capacity, null) { }

        public SimpleDictionary(int capacity, IEqualityComparer<TKey> comparer) {
            this.keys = new List<TKey>(capacity);
            this.values = new List<TValue>(capacity);
            this.comparer = comparer ?? EqualityComparer<TKey>.Default;
        }

        public int Count { get { return this.keys.Count; } }

        public List<TKey> Keys { get { return this.keys; } }

        public List<TValue> Values { get { return this.values; } }

        public int IndexOf(TKey key) {
            for (int i = 0; i < this.keys.Count; ++i) {
                if (this.comparer.Equals(this.keys[i], key) == true) return i;
            }
            return -1;
        }

        public TValue this[TKey key] {
            get {
                var i = this.IndexOf(key);
                if (i < 0) throw new KeyNotFoundException(string.Format("Key `{0}` was not found", key));
                return this.values[i];
            }
            set {
                var i = this.IndexOf(key);
                if (i < 0) {
                    this.keys.Add(key);
                    this.values.Add(value);
                } else {
                    this.values[i] = value;
                }
            }
        }

        public void Add(TKey key, TValue value) {
            this[key] = value;
        }

        public bool ContainsKey(TKey key) {
            return this.IndexOf(key) >= 0;
        }

        public bool TryGetValue(TKey key, out TValue value) {
            var i = this.IndexOf(key);
            if (i < 0) {
                value = default(TValue);
                return false;
            }
            value = this.values[i];
            return true;
        }

        public bool Remove(TKey key) {
            var i = this.IndexOf(key);
            if (i < 0) return false;
            this.RemoveAt(i);
            return true;
        }

        public void RemoveAt(int index) {
            this.keys.RemoveAt(index);
            this.values.RemoveAt(index);
        }

        public int RemoveAll(Predicate<KeyValuePair<TKey, TValue>> match) {
            var count = 0;
            for (int i = this.keys.Count - 1; i >= 0; --i) {
                if (match(new KeyValuePair<TKey, TValue>(this.keys[i], this.values[i])) == true) {
                    this.RemoveAt(i);
                    ++count;
                }
            }
            return count;
        }

        public TKey GetKeyAt(int index) {
            return this.keys[index];
        }

        public TValue GetValueAt(int index) {
            return this.values[index];
        }

        public KeyValuePair<TKey, TValue> GetAt(int index) {
            return new KeyValuePair<TKey, TValue>(this.keys[index], this.values[index]);
        }

        public void Clear() {
            this.keys.Clear();
            this.values.Clear();
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() {
            for (int i = 0; i < this.keys.Count; ++i) yield return new KeyValuePair<TKey, TValue>(this.keys[i], this.values[i]);
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return this.GetEnumerator();
        }

    }

    /// <summary>The list pools of every element type, to drop them all at once.</summary>
    public abstract class ListPoolBase {

        private static readonly List<Action> clears = new List<Action>();

        protected static void RegisterPool(Action clear) {
            lock (clears) clears.Add(clear);
        }

        /// <summary>Drops the pooled lists of every ListPool.</summary>
        public static void Destroy() {
            Action[] list;
            lock (clears) list = clears.ToArray();
            foreach (var clear in list) clear();
        }

    }

    /// <summary>Pool of reusable lists: Get hands out an empty list, Release clears it and keeps it.</summary>
    public sealed class ListPool<T> : ListPoolBase {

        private static readonly Stack<List<T>> pool = new Stack<List<T>>();

        static ListPool() {
            RegisterPool(() => { lock (pool) pool.Clear(); });
        }

        private ListPool() { }

        public static List<T> Get() {
            lock (pool) {
                if (pool.Count > 0) return pool.Pop();
            }
            return new List<T>();
        }

        public static void Release(List<T> list) {
            if (list == null) return;
            list.Clear();
            lock (pool) {
                if (pool.Contains(list) == false) pool.Push(list);
            }
        }

    }

}

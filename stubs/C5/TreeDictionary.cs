// Stand-in for the C5 collections library (C5.TreeDictionary, C5.InternalComparer): written from the game's calls; not the library's code.
using System;
using System.Collections;
using System.Collections.Generic;
using SCG = System.Collections.Generic;

namespace C5 {

    [Serializable]
    public struct KeyValuePair<K, V> {
        public K Key;
        public V Value;

        public KeyValuePair(K key, V value) {
            this.Key = key;
            this.Value = value;
        }

        public override string ToString() {
            return "(" + this.Key + ", " + this.Value + ")";
        }
    }

    /// <summary>A comparer made from a comparison function.</summary>
    [Serializable]
    public class InternalComparer<T> : SCG.IComparer<T> {
        private readonly Func<T, T, int> comparer;

        public InternalComparer(Func<T, T, int> comparer) {
            this.comparer = comparer;
        }

        public int Compare(T item1, T item2) {
            return this.comparer(item1, item2);
        }
    }

    /// <summary>A dictionary kept sorted by key, with key ranges.</summary>
    [Serializable]
    public class TreeDictionary<K, V> : SCG.IEnumerable<KeyValuePair<K, V>> {

        private readonly SortedList<K, V> items;

        public TreeDictionary() : this(SCG.Comparer<K>.Default) { }

        public TreeDictionary(SCG.IComparer<K> comparer) {
            this.items = new SortedList<K, V>(comparer);
        }

        public int Count { get { return this.items.Count; } }
        public bool IsEmpty { get { return this.items.Count == 0; } }

        public IEnumerable<K> Keys { get { return this.items.Keys; } }
        public IEnumerable<V> Values { get { return this.items.Values; } }

        public V this[K key] {
            get {
                V value;
                if (this.items.TryGetValue(key, out value) == false) throw new NoSuchItemException("Key '" + key + "' not found");
                return value;
            }
            set { this.items[key] = value; }
        }

        /// <summary>Adds an entry; a key already present is an error.</summary>
        public void Add(K key, V value) {
            if (this.items.ContainsKey(key) == true) throw new DuplicateNotAllowedException("Key being added: '" + key + "'");
            this.items.Add(key, value);
        }

        public bool Contains(K key) { return this.items.ContainsKey(key); }

        public bool Find(ref K key, out V value) {
            var i = this.items.IndexOfKey(key);
            if (i < 0) {
                value = default(V);
                return false;
            }
            key = this.items.Keys[i];
            value = this.items.Values[i];
            return true;
        }

        public bool Remove(K key) { return this.items.Remove(key); }

        public void Clear() { this.items.Clear(); }

        /// <summary>Index of the first key not below key.</summary>
        private int LowerBound(K key) {
            int lo = 0, hi = this.items.Count;
            var keys = this.items.Keys;
            var cmp = this.items.Comparer;
            while (lo < hi) {
                var mid = (lo + hi) / 2;
                if (cmp.Compare(keys[mid], key) < 0) lo = mid + 1;
                else hi = mid;
            }
            return lo;
        }

        /// <summary>The entries with keys from fromKey (included) to toKey (excluded), in key order.</summary>
        public IEnumerable<KeyValuePair<K, V>> RangeFromTo(K fromKey, K toKey) {
            // The range is copied into a list at the call, unlike C5, which gives a live view that
            // throws if the dictionary changes while it is read.
            var result = new List<KeyValuePair<K, V>>();
            var end = this.LowerBound(toKey);
            for (int i = this.LowerBound(fromKey); i < end; ++i) result.Add(new KeyValuePair<K, V>(this.items.Keys[i], this.items.Values[i]));
            return result;
        }

        /// <summary>Removes the entries with keys from fromKey on (included).</summary>
        public void RemoveRangeFrom(K fromKey) {
            var start = this.LowerBound(fromKey);
            for (int i = this.items.Count - 1; i >= start; --i) this.items.RemoveAt(i);
        }

        /// <summary>Removes the entries with keys below toKey.</summary>
        public void RemoveRangeTo(K toKey) {
            var end = this.LowerBound(toKey);
            for (int i = end - 1; i >= 0; --i) this.items.RemoveAt(i);
        }

        public SCG.IEnumerator<KeyValuePair<K, V>> GetEnumerator() {
            // Changing the dictionary during enumeration throws nothing here, unlike C5, which
            // throws CollectionModifiedException.
            for (int i = 0; i < this.items.Count; ++i) yield return new KeyValuePair<K, V>(this.items.Keys[i], this.items.Values[i]);
        }

        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }

    }

    public class NoSuchItemException : Exception {
        public NoSuchItemException(string message) : base(message) { }
    }

    public class DuplicateNotAllowedException : Exception {
        public DuplicateNotAllowedException(string message) : base(message) { }
    }

}

// Stand-in for the ME Unity extensions (UnityEngine.Extensions: object pools and component helpers): written from the game's calls; not the library's code.
using System.Collections.Generic;

namespace UnityEngine.Extensions {

    /// <summary>
    /// Pools of instances per prefab. Spawn hands out a recycled instance of the prefab or instantiates a new one;
    /// Recycle deactivates an instance and keeps it for the next Spawn (an object that no pool gave out is destroyed).
    /// </summary>
    public static class ObjectPool {

        private class Pool {
            public Component prefab;
            public Transform parent;
            public readonly Stack<Component> free = new Stack<Component>();
        }

        private static readonly Dictionary<Component, Pool> pools = new Dictionary<Component, Pool>(System.Collections.Generic.ReferenceEqualityComparer.Instance);
        private static readonly Dictionary<Component, Pool> spawned = new Dictionary<Component, Pool>(System.Collections.Generic.ReferenceEqualityComparer.Instance);
        private static readonly Dictionary<Component, Pool> recycled = new Dictionary<Component, Pool>(System.Collections.Generic.ReferenceEqualityComparer.Instance);

        private static Pool GetPool(Component prefab, Transform parent) {
            Pool pool;
            if (pools.TryGetValue(prefab, out pool) == false) {
                pool = new Pool { prefab = prefab, parent = parent };
                pools.Add(prefab, pool);
            } else if (parent != null) {
                pool.parent = parent;
            }
            return pool;
        }

        private static T Take<T>(Pool pool) where T : Component {
            while (pool.free.Count > 0) {
                var item = pool.free.Pop();
                recycled.Remove(item);
                if (item != null) return (T)item;
            }
            return null;
        }

        /// <summary>Makes a pool for the prefab holding poolSize ready (inactive) instances under parent.</summary>
        public static void CreatePool<T>(T prefab, int poolSize = 0, Transform parent = null) where T : Component {
            if (prefab == null) return;
            var pool = GetPool(prefab, parent);
            for (int i = pool.free.Count; i < poolSize; ++i) {
                var instance = (pool.parent != null ? Object.Instantiate(prefab, pool.parent) : Object.Instantiate(prefab));
                instance.gameObject.SetActive(false);
                pool.free.Push(instance);
                recycled[instance] = pool;
            }
        }

        public static T Spawn<T>(T prefab) where T : Component {
            if (prefab == null) return null;
            var pool = GetPool(prefab, null);
            var instance = Take<T>(pool);
            if (instance == null) {
                instance = (pool.parent != null ? Object.Instantiate(prefab, pool.parent) : Object.Instantiate(prefab));
            }
            spawned[instance] = pool;
            instance.gameObject.SetActive(true);
            return instance;
        }

        public static T Spawn<T>(T prefab, Vector3 position) where T : Component {
            var instance = Spawn(prefab);
            if (instance != null) instance.transform.position = position;
            return instance;
        }

        public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation) where T : Component {
            var instance = Spawn(prefab);
            if (instance != null) {
                instance.transform.position = position;
                instance.transform.rotation = rotation;
            }
            return instance;
        }

        /// <summary>Gives an instance back to its pool; an object no pool gave out is destroyed.</summary>
        public static void Recycle<T>(T instance, bool immediately = false) where T : Component {
            if (ReferenceEquals(instance, null) == true || recycled.ContainsKey(instance) == true) return;
            Pool pool;
            if (spawned.TryGetValue(instance, out pool) == false) {
                if (instance != null) Object.Destroy(instance.gameObject);
                return;
            }
            spawned.Remove(instance);
            if (instance == null) return;
            instance.gameObject.SetActive(false);
            instance.transform.SetParent(pool.parent != null ? pool.parent : null, false);
            if (pools.ContainsKey(pool.prefab) == true) {
                pool.free.Push(instance);
                recycled[instance] = pool;
            } else {
                Object.Destroy(instance.gameObject);
            }
        }

        /// <summary>Gives every instance of the prefab that is out back to its pool.</summary>
        public static void RecycleAll<T>(T prefab) where T : Component {
            if (ReferenceEquals(prefab, null) == true) return;
            var list = new List<Component>();
            foreach (var kv in spawned) {
                if (ReferenceEquals(kv.Value.prefab, prefab) == true) list.Add(kv.Key);
            }
            foreach (var item in list) Recycle(item);
        }

        /// <summary>Destroys the prefab's ready instances and drops its pool.</summary>
        public static void ClearPool<T>(T prefab) where T : Component {
            if (ReferenceEquals(prefab, null) == true) return;
            Pool pool;
            if (pools.TryGetValue(prefab, out pool) == false) return;
            pools.Remove(prefab);
            while (pool.free.Count > 0) {
                var item = pool.free.Pop();
                recycled.Remove(item);
                if (item != null) Object.Destroy(item.gameObject);
            }
        }

        public static void ClearPoolByType<T>() where T : Component {
            var list = new List<Component>();
            foreach (var kv in pools) {
                if (kv.Key is T) list.Add(kv.Key);
            }
            foreach (var prefab in list) ClearPool(prefab);
        }

    }

}

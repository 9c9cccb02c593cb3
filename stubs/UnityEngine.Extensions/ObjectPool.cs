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
        public static void CreatePool<T>(this T prefab, int poolSize = 0, Transform parent = null) where T : Component {
            if (prefab == null) return;
            var pool = GetPool(prefab, parent);
            for (int i = pool.free.Count; i < poolSize; ++i) {
                var instance = (pool.parent != null ? Object.Instantiate(prefab, pool.parent) : Object.Instantiate(prefab));
                instance.gameObject.SetActive(false);
                pool.free.Push(instance);
                recycled[instance] = pool;
            }
        }

        public static T Spawn<T>(this T prefab) where T : Component {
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

        public static T Spawn<T>(this T prefab, Vector3 position) where T : Component {
            var instance = prefab.Spawn();
            if (instance != null) instance.transform.position = position;
            return instance;
        }

        public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Component {
            var instance = prefab.Spawn();
            if (instance != null) {
                instance.transform.position = position;
                instance.transform.rotation = rotation;
            }
            return instance;
        }

        /// <summary>Gives an instance back to its pool; an object no pool gave out is destroyed.</summary>
        public static void Recycle<T>(this T instance, bool immediately = false) where T : Component {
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

        /// <summary>Destroys the prefab's ready instances and drops its pool.</summary>
        public static void ClearPool<T>(this T prefab) where T : Component {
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
            foreach (var prefab in list) prefab.ClearPool();
        }

        public static int CountPooled<T>(this T prefab) where T : Component {
            Pool pool;
            return (pools.TryGetValue(prefab, out pool) == true ? pool.free.Count : 0);
        }

    }

    public static class ComponentExtensions {

        /// <summary>
        /// Puts the component's object under parent. worldPositionStays keeps the world placement,
        /// setAsFirstSibling moves it first among its siblings, keepScale keeps its local scale,
        /// resetTransform resets its local placement, toParentOrder puts it last in the parent's order.
        /// </summary>
        public static void SetParent(this Component component, Component parent, bool worldPositionStays = false, bool setAsFirstSibling = false, bool keepScale = false, bool toParentOrder = false, bool resetTransform = false, bool trackActivity = false) {
            if (component == null) return;
            var tr = component.transform;
            var scale = tr.localScale;
            tr.SetParent(parent == null ? null : parent.transform, worldPositionStays);
            if (keepScale == true) tr.localScale = scale;
            if (resetTransform == true) component.SetTransformAs();
            if (setAsFirstSibling == true) {
                tr.SetAsFirstSibling();
            } else if (toParentOrder == true) {
                tr.SetAsLastSibling();
            }
        }

        /// <summary>Copies source's local placement (position, rotation, scale, and the rect of a RectTransform); with no source, resets it.</summary>
        public static void SetTransformAs(this Component component, Component source = null) {
            if (component == null) return;
            var tr = component.transform;
            if (source == null) {
                tr.localPosition = Vector3.zero;
                tr.localRotation = Quaternion.identity;
                tr.localScale = Vector3.one;
                return;
            }
            var src = source.transform;
            var rect = tr as RectTransform;
            var srcRect = src as RectTransform;
            if (rect != null && srcRect != null) {
                rect.anchorMin = srcRect.anchorMin;
                rect.anchorMax = srcRect.anchorMax;
                rect.pivot = srcRect.pivot;
                rect.sizeDelta = srcRect.sizeDelta;
                rect.anchoredPosition = srcRect.anchoredPosition;
            }
            tr.localPosition = src.localPosition;
            tr.localRotation = src.localRotation;
            tr.localScale = src.localScale;
        }

        public static RectTransform AsRectTransform(this Transform transform) {
            return transform as RectTransform;
        }

        public static T FindReferenceParent<T>(this GameObject gameObject) where T : class {
            return ME.Utilities.FindReferenceParent<T>(gameObject);
        }

    }

    public static class VectorExtensions {

        public static Vector2 XY(this Vector3 v) {
            return new Vector2(v.x, v.y);
        }

        public static Vector2 XY(this Vector2 v) {
            return v;
        }

    }

    public static class TextureExtensions {

        /// <summary>A copy of the texture flipped left to right and/or upside down.</summary>
        public static Texture2D MirrorTexture(this Texture2D texture, bool horizontal, bool vertical) {
            if (texture == null) return null;
            var w = texture.width;
            var h = texture.height;
            var src = texture.GetPixels32();
            var dst = new Color32[src.Length];
            for (int y = 0; y < h; ++y) {
                for (int x = 0; x < w; ++x) {
                    var sx = (horizontal == true ? w - 1 - x : x);
                    var sy = (vertical == true ? h - 1 - y : y);
                    dst[y * w + x] = src[sy * w + sx];
                }
            }
            var result = new Texture2D(w, h);
            result.SetPixels32(dst);
            result.Apply();
            return result;
        }

    }

}

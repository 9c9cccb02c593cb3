// Stand-in for the ME Unity extensions (extension methods on components, vectors and textures): written from the game's calls; not the library's code.
// The extension methods are in the global namespace: the game calls them from files that import no helper namespace.
using UnityEngine;
using UnityEngine.Extensions;

public static class ObjectPoolExtensions {

    public static void CreatePool<T>(this T prefab, int poolSize = 0, Transform parent = null) where T : Component { ObjectPool.CreatePool(prefab, poolSize, parent); }
    public static T Spawn<T>(this T prefab) where T : Component { return ObjectPool.Spawn(prefab); }
    public static T Spawn<T>(this T prefab, Vector3 position) where T : Component { return ObjectPool.Spawn(prefab, position); }
    public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Component { return ObjectPool.Spawn(prefab, position, rotation); }
    public static void Recycle<T>(this T instance, bool immediately = false) where T : Component { ObjectPool.Recycle(instance, immediately); }
    public static void RecycleAll<T>(this T prefab) where T : Component { ObjectPool.RecycleAll(prefab); }
    public static void ClearPool<T>(this T prefab) where T : Component { ObjectPool.ClearPool(prefab); }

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

    /// <summary>The x and y of the vector.</summary>
    public static Vector2 XY(this Vector3 v) {
        return new Vector2(v.x, v.y);
    }

    /// <summary>The vector in the XY plane (z 0).</summary>
    public static Vector3 XY(this Vector2 v) {
        return new Vector3(v.x, v.y, 0f);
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

public static class EnumerableExtensions {

    /// <summary>The items from the last to the first.</summary>
    public static System.Collections.Generic.IEnumerable<T> Reverse<T>(System.Collections.Generic.IEnumerable<T> source) {
        var list = new System.Collections.Generic.List<T>(source);
        for (int i = list.Count - 1; i >= 0; --i) yield return list[i];
    }

}

// Stand-in for the Unity engine (UnityEngine): written from the game's calls; not Unity's code.
// Canvas, CanvasGroup, CanvasRenderer and RectTransformUtility: they keep what is set on them and
// draw nothing; RectTransformUtility does the real screen/rect arithmetic.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public sealed class Canvas : Behaviour
    {
        private int m_SortingOrder;
        private bool m_OverrideSorting;

        public delegate void WillRenderCanvases();

        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        public bool overrideSorting { get { return !this.isRootCanvas && this.m_OverrideSorting; } set { this.m_OverrideSorting = value; } }

        public int sortingOrder { get { return this.m_SortingOrder; } set { this.m_SortingOrder = value; } }

        public bool isRootCanvas { get { return this.ParentCanvas() == null; } }

        public Canvas rootCanvas
        {
            get
            {
                var c = this;
                for (var p = this.ParentCanvas(); p != null; p = p.ParentCanvas()) c = p;
                return c;
            }
        }

        public Rect pixelRect
        {
            get
            {
                if (this.renderMode == RenderMode.ScreenSpaceCamera && this.worldCamera != null) return this.worldCamera.pixelRect;
                return new Rect(0f, 0f, Screen.width, Screen.height);
            }
        }

        private Canvas ParentCanvas()
        {
            var t = this.transform.parent;
            return t != null ? t.GetComponentInParent<Canvas>() : null;
        }

        public static Material GetDefaultCanvasMaterial() { return s_Default ?? (s_Default = new Material(Shader.Find("UI/Default"))); }
        private static Material s_Default;
    }

    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        private float m_Alpha = 1f;

        public float alpha { get { return this.m_Alpha; } set { this.m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return this.blocksRaycasts; }
    }

    public sealed class CanvasRenderer : Component
    {
        private Color m_Color = Color.white;
        private float m_Alpha = 1f;
        private readonly List<Material> m_Materials = new List<Material>();

        public bool cull { get; set; }
        public int materialCount { get { return this.m_Materials.Count; } set { while (this.m_Materials.Count < value) this.m_Materials.Add(null); if (this.m_Materials.Count > value) this.m_Materials.RemoveRange(value, this.m_Materials.Count - value); } }

        public void SetColor(Color color) { this.m_Color = color; }
        public Color GetColor() { return this.m_Color; }
        public void SetAlpha(float alpha) { this.m_Alpha = alpha; }
        public float GetAlpha() { return this.m_Alpha; }

        public void SetMaterial(Material material, int index) { if (this.materialCount <= index) this.materialCount = index + 1; this.m_Materials[index] = material; }
        public void SetMaterial(Material material, Texture texture) { this.SetMaterial(material, 0); this.SetTexture(texture); }
        public Material GetMaterial() { return this.GetMaterial(0); }
        public Material GetMaterial(int index) { return index < this.m_Materials.Count ? this.m_Materials[index] : null; }
        public void SetTexture(Texture texture) { this.texture = texture; }
        public void Clear() { this.mesh = null; this.texture = null; this.m_Materials.Clear(); }
        public void EnableRectClipping(Rect rect) { this.clipRect = rect; this.hasRectClipping = true; }
        public void DisableRectClipping() { this.hasRectClipping = false; }

        internal Mesh mesh { get; private set; }
        internal Texture texture { get; private set; }
        internal Rect clipRect { get; private set; }
        public bool hasRectClipping { get; private set; }
    }

    /// <summary>Screen-point and rectangle arithmetic on RectTransforms.</summary>
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
            return cam.WorldToScreenPoint(worldPoint);
        }

        public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
        {
            if (cam != null) return cam.ScreenPointToRay(screenPos);
            var pos = new Vector3(screenPos.x, screenPos.y, 0f);
            pos.z -= 100f;
            return new Ray(pos, Vector3.forward);
        }

        /// <summary>Where the ray through the screen point meets the rect's plane, in world space.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            var ray = ScreenPointToRay(cam, screenPoint);
            var normal = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(denom) < 1e-6f) return false;
            float dist = Vector3.Dot(rect.position - ray.origin, normal) / denom;
            if (dist < 0f) return false;
            worldPoint = ray.GetPoint(dist);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            return RectangleContainsScreenPoint(rect, screenPoint, null);
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            if (rect == null || !ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local)) return false;
            return rect.rect.Contains(local);
        }

        /// <summary>
        /// Gives the point back unchanged in this stub; Unity snaps it to the pixel grid when the
        /// canvas is pixel perfect.
        /// </summary>
        public static Vector2 PixelAdjustPoint(Vector2 point, Transform elementTransform, Canvas canvas) { return point; }

        public static Bounds CalculateRelativeRectTransformBounds(Transform trans)
        {
            return CalculateRelativeRectTransformBounds(trans, trans);
        }

        /// <summary>The bounds of every RectTransform under child, in root's local space.</summary>
        public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child)
        {
            var rects = child.GetComponentsInChildren<RectTransform>(false);
            if (rects.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
            var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            var max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            var corners = new Vector3[4];
            foreach (var r in rects)
            {
                var rr = r.rect;
                corners[0] = new Vector3(rr.xMin, rr.yMin, 0f);
                corners[1] = new Vector3(rr.xMin, rr.yMax, 0f);
                corners[2] = new Vector3(rr.xMax, rr.yMax, 0f);
                corners[3] = new Vector3(rr.xMax, rr.yMin, 0f);
                for (int i = 0; i < 4; i++)
                {
                    var p = root.InverseTransformPoint(r.TransformPoint(corners[i]));
                    min = Vector3.Min(p, min);
                    max = Vector3.Max(p, max);
                }
            }
            var b = new Bounds(min, Vector3.zero);
            b.Encapsulate(max);
            return b;
        }

        public static void FlipLayoutOnAxis(RectTransform rect, int axis, bool keepPositioning, bool recursive)
        {
            if (rect == null) return;
            if (recursive)
                for (int i = 0; i < rect.childCount; i++)
                {
                    var c = rect.GetChild(i) as RectTransform;
                    if (c != null) FlipLayoutOnAxis(c, axis, false, true);
                }
            var pivot = rect.pivot; pivot[axis] = 1f - pivot[axis]; rect.pivot = pivot;
            if (keepPositioning) return;
            var pos = rect.anchoredPosition; pos[axis] = -pos[axis]; rect.anchoredPosition = pos;
            var min = rect.anchorMin; var max = rect.anchorMax;
            float t = min[axis]; min[axis] = 1f - max[axis]; max[axis] = 1f - t;
            rect.anchorMin = min; rect.anchorMax = max;
        }
    }
}

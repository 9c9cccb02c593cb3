// Stand-in for Unity UI (UnityEngine.UI): written from the game's calls; not Unity's code.
// Graphics (Graphic, Image, RawImage, Text), masks, mesh effects, the canvas scaler and the
// graphic raycaster: they keep what is set on them and draw nothing; the raycaster hit-tests
// the graphics' rects for the event system.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector4 uv0;
        public Vector4 uv1;
        public Vector4 uv2;
        public Vector4 uv3;

        public static UIVertex simpleVert = new UIVertex
        {
            position = Vector3.zero, normal = Vector3.back, tangent = new Vector4(1f, 0f, 0f, -1f),
            color = new Color32(255, 255, 255, 255), uv0 = Vector4.zero, uv1 = Vector4.zero, uv2 = Vector4.zero, uv3 = Vector4.zero,
        };
    }

    [Serializable]
    public class RectOffset
    {
        [SerializeField] private int m_Left, m_Right, m_Top, m_Bottom;

        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.m_Left = left; this.m_Right = right; this.m_Top = top; this.m_Bottom = bottom; }

        public int left { get { return this.m_Left; } set { this.m_Left = value; } }
        public int right { get { return this.m_Right; } set { this.m_Right = value; } }
        public int top { get { return this.m_Top; } set { this.m_Top = value; } }
        public int bottom { get { return this.m_Bottom; } set { this.m_Bottom = value; } }
        public int horizontal { get { return this.m_Left + this.m_Right; } }
        public int vertical { get { return this.m_Top + this.m_Bottom; } }

        public Rect Add(Rect rect) { return new Rect(rect.x - this.m_Left, rect.y - this.m_Bottom, rect.width + this.horizontal, rect.height + this.vertical); }
        public Rect Remove(Rect rect) { return new Rect(rect.x + this.m_Left, rect.y + this.m_Bottom, rect.width - this.horizontal, rect.height - this.vertical); }

        public override string ToString() { return string.Format("RectOffset (l:{0} r:{1} t:{2} b:{3})", this.m_Left, this.m_Right, this.m_Top, this.m_Bottom); }
    }
}

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);
        Transform transform { get; }
        void LayoutComplete();
        void GraphicUpdateComplete();
        bool IsDestroyed();
    }

    public interface IMaskable { void RecalculateMasking(); }
    public interface IClippable
    {
        GameObject gameObject { get; }
        void RecalculateClipping();
        RectTransform rectTransform { get; }
        void Cull(Rect clipRect, bool validRect);
        void SetClipRect(Rect value, bool validRect);
    }
    public interface IClipper { void PerformClipping(); }
    public interface IMaterialModifier { Material GetModifiedMaterial(Material baseMaterial); }
    public interface IMeshModifier
    {
        [Obsolete("use IMeshModifier.ModifyMesh (VertexHelper verts) instead", false)]
        void ModifyMesh(Mesh mesh);
        void ModifyMesh(VertexHelper verts);
    }

    /// <summary>A list of vertices and indices that a mesh effect edits.</summary>
    public class VertexHelper : IDisposable
    {
        private readonly List<UIVertex> m_Verts = new List<UIVertex>();
        private readonly List<int> m_Indices = new List<int>();

        public VertexHelper() { }
        public VertexHelper(Mesh m)
        {
            var pos = m.vertices; var col = m.colors32; var uv = m.uv;
            for (int i = 0; i < pos.Length; i++)
            {
                var v = UIVertex.simpleVert;
                v.position = pos[i];
                if (i < col.Length) v.color = col[i];
                if (i < uv.Length) v.uv0 = uv[i];
                this.m_Verts.Add(v);
            }
            this.m_Indices.AddRange(m.triangles);
        }

        public int currentVertCount { get { return this.m_Verts.Count; } }

        public void Clear() { this.m_Verts.Clear(); this.m_Indices.Clear(); }
        public void Dispose() { this.Clear(); }
        public void AddVert(UIVertex v) { this.m_Verts.Add(v); }
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) { var v = UIVertex.simpleVert; v.position = position; v.color = color; v.uv0 = uv0; this.m_Verts.Add(v); }
        public void AddVert(Vector3 position, Color32 color, Vector4 uv0, Vector4 uv1, Vector3 normal, Vector4 tangent)
        {
            this.m_Verts.Add(new UIVertex { position = position, color = color, uv0 = uv0, uv1 = uv1, normal = normal, tangent = tangent });
        }
        public void AddTriangle(int idx0, int idx1, int idx2) { this.m_Indices.Add(idx0); this.m_Indices.Add(idx1); this.m_Indices.Add(idx2); }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            if (verts == null) return;
            int start = this.currentVertCount;
            this.m_Verts.AddRange(verts);
            for (int i = 0; i < verts.Count; i++) this.m_Indices.Add(start + i);
        }

        /// <summary>The vertices as a triangle list (three per triangle).</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (var i in this.m_Indices) stream.Add(this.m_Verts[i]);
        }

        /// <summary>
        /// Only position, colour and uv0 are written. Unity also writes normals, tangents and uv1
        /// to uv3, so a mesh effect that goes through a Mesh loses those here.
        /// </summary>
        public void FillMesh(Mesh mesh)
        {
            mesh.Clear();
            var pos = new Vector3[this.m_Verts.Count]; var col = new Color32[this.m_Verts.Count]; var uv = new Vector2[this.m_Verts.Count];
            for (int i = 0; i < pos.Length; i++) { pos[i] = this.m_Verts[i].position; col[i] = this.m_Verts[i].color; uv[i] = this.m_Verts[i].uv0; }
            mesh.vertices = pos; mesh.colors32 = col; mesh.uv = uv;
            mesh.SetTriangles(this.m_Indices, 0);
            mesh.RecalculateBounds();
        }
    }

    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        private static Material s_DefaultUI;
        private static Texture2D s_WhiteTexture;

        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        private CanvasRenderer m_CanvasRenderer;

        public static Material defaultGraphicMaterial { get { return s_DefaultUI ?? (s_DefaultUI = Canvas.GetDefaultCanvasMaterial()); } }
        public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }

        public virtual Color color
        {
            get { return this.m_Color; }
            set { if (this.m_Color == value) return; this.m_Color = value; this.SetVerticesDirty(); }
        }

        public virtual Material material
        {
            get { return this.m_Material != null ? this.m_Material : this.defaultMaterial; }
            set { if (this.m_Material == value) return; this.m_Material = value; this.SetMaterialDirty(); }
        }

        public virtual Texture mainTexture { get { return s_WhiteTexture ?? (s_WhiteTexture = Texture2D.whiteTexture); } }

        public RectTransform rectTransform { get { return this.transform as RectTransform; } }

        public Canvas canvas { get { return this.GetComponentInParent<Canvas>(); } }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (this.m_CanvasRenderer == null)
                {
                    this.m_CanvasRenderer = this.GetComponent<CanvasRenderer>();
                    if (this.m_CanvasRenderer == null) this.m_CanvasRenderer = this.gameObject.AddComponent<CanvasRenderer>();
                }
                return this.m_CanvasRenderer;
            }
        }

        /// <summary>Draw order under the root canvas (depth-first), or -1 when not under a canvas.</summary>
        public int depth
        {
            get
            {
                var c = this.canvas;
                if (c == null) return -1;
                var all = c.rootCanvas.GetComponentsInChildren<Graphic>();
                return Array.IndexOf(all, this);
            }
        }

        public virtual void SetAllDirty() { this.SetLayoutDirty(); this.SetVerticesDirty(); this.SetMaterialDirty(); }
        /// <summary>
        /// SetLayoutDirty, SetVerticesDirty and SetMaterialDirty do nothing in this stub, so no
        /// layout, mesh or material is ever rebuilt. Unity queues the graphic with the canvas
        /// update registry instead.
        /// </summary>
        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }

        /// <summary>
        /// This does nothing, unlike Unity's Graphic, which updates the geometry and material when
        /// the canvas runs its graphic pass.
        /// </summary>
        public virtual void Rebuild(CanvasUpdate update) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var r = this.GetPixelAdjustedRect();
            Color32 c = this.color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        protected virtual void UpdateGeometry() { }
        protected virtual void UpdateMaterial() { }

        public virtual void SetNativeSize() { }

        /// <summary>
        /// This gives the rect and point unchanged, unlike Unity, which snaps them to whole pixels
        /// on a pixel-perfect canvas.
        /// </summary>
        public Rect GetPixelAdjustedRect() { var rt = this.rectTransform; return rt != null ? rt.rect : new Rect(); }
        public Vector2 PixelAdjustPoint(Vector2 point) { return point; }

        /// <summary>False where a raycast filter on the way up (a CanvasGroup not blocking, a mask) refuses the point.</summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!this.isActiveAndEnabled) return false;
            bool ignoreParentGroups = false;
            for (var t = this.transform; t != null; t = t.parent)
            {
                foreach (var c in t.GetComponents<Component>())
                {
                    var filter = c as ICanvasRaycastFilter;
                    if (filter == null) continue;
                    var b = c as Behaviour;
                    if (b != null && !b.isActiveAndEnabled) continue;
                    var group = c as CanvasGroup;
                    if (group != null)
                    {
                        if (ignoreParentGroups) continue;
                        if (group.ignoreParentGroups) ignoreParentGroups = true;
                    }
                    if (!filter.IsRaycastLocationValid(sp, eventCamera)) return false;
                }
                var canvas = t.GetComponent<Canvas>();
                if (canvas != null && canvas.overrideSorting) break;
            }
            return true;
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { this.CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true); }

        /// <summary>
        /// This sets the target colour at once and ignores duration and ignoreTimeScale, unlike
        /// Unity, which tweens the canvas renderer's colour over the duration.
        /// </summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            var cr = this.canvasRenderer;
            var cur = cr.GetColor();
            if (!useRGB) targetColor = new Color(cur.r, cur.g, cur.b, targetColor.a);
            if (!useAlpha) targetColor.a = cur.a;
            cr.SetColor(targetColor);
        }

        /// <summary>
        /// The alpha is set at once, with duration and ignoreTimeScale ignored, unlike Unity, which
        /// fades over the duration.
        /// </summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            var cr = this.canvasRenderer;
            var c = cr.GetColor();
            c.a = alpha;
            cr.SetColor(c);
        }

        protected override void OnRectTransformDimensionsChange() { this.SetVerticesDirty(); }
        protected override void OnEnable() { base.OnEnable(); this.SetAllDirty(); }
    }

    public abstract class MaskableGraphic : Graphic, IClippable, IMaskable, IMaterialModifier
    {
        [Serializable] public class CullStateChangedEvent : UnityEngine.Events.UnityEvent<bool> { }

        [SerializeField] private CullStateChangedEvent m_OnCullStateChanged = new CullStateChangedEvent();
        protected bool m_ShouldRecalculateStencil = true;

        public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }

        public virtual void Cull(Rect clipRect, bool validRect)
        {
            bool cull = !validRect || !clipRect.Overlaps(this.rectTransform.rect, true);
            if (this.canvasRenderer.cull != cull)
            {
                this.canvasRenderer.cull = cull;
                this.m_OnCullStateChanged.Invoke(cull);
            }
        }

        public virtual void SetClipRect(Rect clipRect, bool validRect)
        {
            if (validRect) this.canvasRenderer.EnableRectClipping(clipRect);
            else this.canvasRenderer.DisableRectClipping();
        }

        public virtual void RecalculateClipping() { }
        public virtual void RecalculateMasking() { this.m_ShouldRecalculateStencil = true; this.SetMaterialDirty(); }
    }

    public class Image : MaskableGraphic, ILayoutElement, ICanvasRaycastFilter
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }

        [SerializeField] private Sprite m_Sprite;
        [NonSerialized] private Sprite m_OverrideSprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private bool m_PreserveAspect;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get { return this.m_Sprite; } set { if (this.m_Sprite == value) return; this.m_Sprite = value; this.SetAllDirty(); } }
        public Sprite overrideSprite { get { return this.activeSprite; } set { if (this.m_OverrideSprite == value) return; this.m_OverrideSprite = value; this.SetAllDirty(); } }
        private Sprite activeSprite { get { return this.m_OverrideSprite != null ? this.m_OverrideSprite : this.m_Sprite; } }

        public Type type { get { return this.m_Type; } set { if (this.m_Type == value) return; this.m_Type = value; this.SetVerticesDirty(); } }
        public bool preserveAspect { get { return this.m_PreserveAspect; } set { this.m_PreserveAspect = value; this.SetVerticesDirty(); } }
        public float fillAmount { get { return this.m_FillAmount; } set { this.m_FillAmount = Mathf.Clamp01(value); this.SetVerticesDirty(); } }
        public float alphaHitTestMinimumThreshold { get; set; }

        public float pixelsPerUnit
        {
            get
            {
                float spritePpu = this.activeSprite != null ? this.activeSprite.pixelsPerUnit : 100f;
                var c = this.canvas;
                float refPpu = c != null ? c.referencePixelsPerUnit : 100f;
                return spritePpu / refPpu;
            }
        }

        public override Texture mainTexture
        {
            get
            {
                var s = this.activeSprite;
                if (s != null) return s.texture;
                if (this.material != null && this.material.mainTexture != null) return this.material.mainTexture;
                return base.mainTexture;
            }
        }

        public override void SetNativeSize()
        {
            var s = this.activeSprite;
            if (s == null || this.rectTransform == null) return;
            float ppu = this.pixelsPerUnit;
            this.rectTransform.anchorMax = this.rectTransform.anchorMin;
            this.rectTransform.sizeDelta = new Vector2(s.rect.width / ppu, s.rect.height / ppu);
            this.SetAllDirty();
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return 0f; } }
        public virtual float preferredWidth
        {
            get
            {
                var s = this.activeSprite;
                if (s == null) return 0f;
                if (this.m_Type == Type.Sliced || this.m_Type == Type.Tiled) return (s.border.x + s.border.z) / this.pixelsPerUnit;
                return s.rect.width / this.pixelsPerUnit;
            }
        }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return 0f; } }
        public virtual float preferredHeight
        {
            get
            {
                var s = this.activeSprite;
                if (s == null) return 0f;
                if (this.m_Type == Type.Sliced || this.m_Type == Type.Tiled) return (s.border.y + s.border.w) / this.pixelsPerUnit;
                return s.rect.height / this.pixelsPerUnit;
            }
        }
        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 0; } }

        /// <summary>Pixels are blank, so only the threshold 0 (the default) lets a point through.</summary>
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
        {
            return this.alphaHitTestMinimumThreshold <= 0f || this.activeSprite == null;
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture { get { return this.m_Texture; } set { if (this.m_Texture == value) return; this.m_Texture = value; this.SetVerticesDirty(); this.SetMaterialDirty(); } }
        public Rect uvRect { get { return this.m_UVRect; } set { if (this.m_UVRect == value) return; this.m_UVRect = value; this.SetVerticesDirty(); } }

        public override Texture mainTexture
        {
            get
            {
                if (this.m_Texture != null) return this.m_Texture;
                if (this.material != null && this.material.mainTexture != null) return this.material.mainTexture;
                return base.mainTexture;
            }
        }

        public override void SetNativeSize()
        {
            var tex = this.mainTexture;
            if (tex == null || this.rectTransform == null) return;
            this.rectTransform.anchorMax = this.rectTransform.anchorMin;
            this.rectTransform.sizeDelta = new Vector2(Mathf.RoundToInt(tex.width * this.uvRect.width), Mathf.RoundToInt(tex.height * this.uvRect.height));
        }
    }

    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] private float m_LineSpacing = 1f;

        public virtual string text
        {
            get { return this.m_Text; }
            set
            {
                if (string.IsNullOrEmpty(value)) { if (string.IsNullOrEmpty(this.m_Text)) return; this.m_Text = string.Empty; }
                else if (this.m_Text != value) this.m_Text = value;
                else return;
                this.SetVerticesDirty();
                this.SetLayoutDirty();
            }
        }

        public Font font { get { return this.m_Font; } set { if (this.m_Font == value) return; this.m_Font = value; this.SetAllDirty(); } }
        public int fontSize { get { return this.m_FontSize; } set { this.m_FontSize = value; this.SetVerticesDirty(); this.SetLayoutDirty(); } }
        public FontStyle fontStyle { get { return this.m_FontStyle; } set { this.m_FontStyle = value; this.SetVerticesDirty(); this.SetLayoutDirty(); } }
        public TextAnchor alignment { get { return this.m_Alignment; } set { this.m_Alignment = value; this.SetVerticesDirty(); } }
        public float pixelsPerUnit { get { var c = this.canvas; return c != null ? c.scaleFactor : 1f; } }

        public override Texture mainTexture
        {
            get
            {
                if (this.m_Font != null && this.m_Font.material != null && this.m_Font.material.mainTexture != null) return this.m_Font.material.mainTexture;
                return base.mainTexture;
            }
        }

        // The text as shown: rich-text tags dropped when rich text is on.
        private string Plain()
        {
            var t = this.m_Text ?? string.Empty;
            if (!this.m_RichText || t.IndexOf('<') < 0) return t;
            return System.Text.RegularExpressions.Regex.Replace(t, "</?(b|i|size|color|material|quad)(=[^>]*)?>", string.Empty);
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return 0f; } }
        public virtual float minHeight { get { return 0f; } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 0; } }

        /// <summary>Rough: half the font size a character, on the longest line (no font is measured).</summary>
        public virtual float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (var line in this.Plain().Split('\n')) longest = Math.Max(longest, line.Length);
                return longest * this.m_FontSize * 0.5f;
            }
        }

        /// <summary>Rough: lines (wrapped at the rect's width when wrapping) times the line height.</summary>
        public virtual float preferredHeight
        {
            get
            {
                float lineHeight = this.m_FontSize * 1.15f * this.m_LineSpacing;
                float width = this.rectTransform != null ? this.rectTransform.rect.width : 0f;
                float charWidth = this.m_FontSize * 0.5f;
                int lines = 0;
                foreach (var line in this.Plain().Split('\n'))
                {
                    if (this.m_HorizontalOverflow == HorizontalWrapMode.Wrap && width > charWidth)
                        lines += Math.Max(1, Mathf.CeilToInt(line.Length * charWidth / width));
                    else lines++;
                }
                return lines * lineHeight;
            }
        }

        public override void SetNativeSize() { }
    }

    public class Mask : UIBehaviour, ICanvasRaycastFilter, IMaterialModifier
    {

        public RectTransform rectTransform { get { return this.transform as RectTransform; } }
        public Graphic graphic { get { return this.GetComponent<Graphic>(); } }

        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            if (!this.isActiveAndEnabled) return true;
            return RectTransformUtility.RectangleContainsScreenPoint(this.rectTransform, sp, eventCamera);
        }

        /// <summary>
        /// The material comes back unchanged, unlike Unity's Mask, which swaps in a stencil
        /// material, so nothing is masked when drawn.
        /// </summary>
        public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }
    }

    [RequireComponent(typeof(Graphic))]
    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        private Graphic m_Graphic;
        protected Graphic graphic { get { return this.m_Graphic ?? (this.m_Graphic = this.GetComponent<Graphic>()); } }

        public virtual void ModifyMesh(Mesh mesh)
        {
            using (var vh = new VertexHelper(mesh))
            {
                this.ModifyMesh(vh);
                vh.FillMesh(mesh);
            }
        }

        public abstract void ModifyMesh(VertexHelper vh);

        protected override void OnEnable() { base.OnEnable(); if (this.graphic != null) this.graphic.SetVerticesDirty(); }
        protected override void OnDisable() { if (this.graphic != null) this.graphic.SetVerticesDirty(); base.OnDisable(); }
    }

    public class Shadow : BaseMeshEffect
    {
        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] private Vector2 m_EffectDistance = new Vector2(1f, -1f);
        [SerializeField] private bool m_UseGraphicAlpha = true;

        public Color effectColor { get { return this.m_EffectColor; } set { this.m_EffectColor = value; if (this.graphic != null) this.graphic.SetVerticesDirty(); } }
        public Vector2 effectDistance { get { return this.m_EffectDistance; } set { this.m_EffectDistance = value; if (this.graphic != null) this.graphic.SetVerticesDirty(); } }

        /// <summary>Adds a copy of each vertex moved by (x, y) in the effect colour.</summary>
        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                var v = verts[i];
                verts.Add(v);
                v.position += new Vector3(x, y, 0f);
                var c = color;
                if (this.m_UseGraphicAlpha) c.a = (byte)(c.a * verts[i].color.a / 255);
                v.color = c;
                verts[i] = v;
            }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!this.IsActive()) return;
            var list = new List<UIVertex>();
            vh.GetUIVertexStream(list);
            this.ApplyShadow(list, this.effectColor, 0, list.Count, this.effectDistance.x, this.effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(list);
        }
    }

    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
        public enum Unit { Centimeters, Millimeters, Inches, Points, Picas }

        public ScaleMode uiScaleMode { get; set; } = ScaleMode.ConstantPixelSize;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        public ScreenMatchMode screenMatchMode { get; set; } = ScreenMatchMode.MatchWidthOrHeight;
        public float matchWidthOrHeight { get; set; }

        /// <summary>Sets the canvas's scale factor from the screen size, as Unity's scaler does.</summary>
        protected virtual void Handle()
        {
            var canvas = this.GetComponent<Canvas>();
            if (canvas == null || !canvas.isRootCanvas || canvas.renderMode == RenderMode.WorldSpace) return;
            float factor = this.scaleFactor;
            // ConstantPhysicalSize keeps the set scaleFactor here, unlike Unity, which derives the
            // factor from the screen's DPI.
            if (this.uiScaleMode == ScaleMode.ScaleWithScreenSize && this.referenceResolution.x > 0f && this.referenceResolution.y > 0f)
            {
                float w = Screen.width / this.referenceResolution.x, h = Screen.height / this.referenceResolution.y;
                switch (this.screenMatchMode)
                {
                    case ScreenMatchMode.Expand: factor = Mathf.Min(w, h); break;
                    case ScreenMatchMode.Shrink: factor = Mathf.Max(w, h); break;
                    default:
                        factor = Mathf.Pow(2f, Mathf.Lerp(Mathf.Log(w, 2f), Mathf.Log(h, 2f), this.matchWidthOrHeight));
                        break;
                }
            }
            canvas.scaleFactor = factor;
            canvas.referencePixelsPerUnit = this.referencePixelsPerUnit;
        }

        protected override void OnEnable() { base.OnEnable(); this.Handle(); }
        protected virtual void Update() { this.Handle(); }
    }

}

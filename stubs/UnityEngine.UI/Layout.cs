// Stand-in for Unity UI's auto layout (UnityEngine.UI): written from the game's calls; not Unity's
// code. Layout elements, groups (horizontal, vertical, grid), fitters and the rebuilder: a rebuild
// sizes and places the children of a group from their min/preferred/flexible sizes, in Unity's
// order (horizontal then vertical; elements bottom-up, controllers top-down).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }

    public interface ILayoutController
    {
        void SetLayoutHorizontal();
        void SetLayoutVertical();
    }

    public interface ILayoutGroup : ILayoutController { }
    public interface ILayoutSelfController : ILayoutController { }
    public interface ILayoutIgnorer { bool ignoreLayout { get; } }

    public static class LayoutUtility
    {
        public static float GetMinSize(RectTransform rect, int axis) { return axis == 0 ? GetMinWidth(rect) : GetMinHeight(rect); }
        public static float GetPreferredSize(RectTransform rect, int axis) { return axis == 0 ? GetPreferredWidth(rect) : GetPreferredHeight(rect); }
        public static float GetFlexibleSize(RectTransform rect, int axis) { return axis == 0 ? GetFlexibleWidth(rect) : GetFlexibleHeight(rect); }

        public static float GetMinWidth(RectTransform rect) { return GetLayoutProperty(rect, e => e.minWidth, 0f); }
        public static float GetMinHeight(RectTransform rect) { return GetLayoutProperty(rect, e => e.minHeight, 0f); }
        public static float GetPreferredWidth(RectTransform rect) { return Mathf.Max(GetMinWidth(rect), GetLayoutProperty(rect, e => e.preferredWidth, 0f)); }
        public static float GetPreferredHeight(RectTransform rect) { return Mathf.Max(GetMinHeight(rect), GetLayoutProperty(rect, e => e.preferredHeight, 0f)); }
        public static float GetFlexibleWidth(RectTransform rect) { return GetLayoutProperty(rect, e => e.flexibleWidth, 0f); }
        public static float GetFlexibleHeight(RectTransform rect) { return GetLayoutProperty(rect, e => e.flexibleHeight, 0f); }

        public static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property, float defaultValue)
        {
            ILayoutElement source;
            return GetLayoutProperty(rect, property, defaultValue, out source);
        }

        /// <summary>The value from the highest-priority enabled element that sets it (a negative value is "not set").</summary>
        public static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property, float defaultValue, out ILayoutElement source)
        {
            source = null;
            if (rect == null) return 0f;
            float min = defaultValue;
            int maxPriority = int.MinValue;
            foreach (var c in rect.GetComponents<Component>())
            {
                var e = c as ILayoutElement;
                if (e == null) continue;
                var b = c as Behaviour;
                if (b != null && !b.isActiveAndEnabled) continue;
                int priority = e.layoutPriority;
                if (priority < maxPriority) continue;
                float prop = property(e);
                if (prop < 0f) continue;
                if (priority > maxPriority) { min = prop; maxPriority = priority; source = e; }
                else if (prop > min) { min = prop; source = e; }
            }
            return min;
        }
    }

    public static class LayoutRebuilder
    {
        private static readonly HashSet<RectTransform> s_Rebuilding = new HashSet<RectTransform>();

        /// <summary>Lays out the rect and everything under it now.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null || !s_Rebuilding.Add(layoutRoot)) return;
            try
            {
                PerformLayoutCalculation(layoutRoot, e => e.CalculateLayoutInputHorizontal());
                PerformLayoutControl(layoutRoot, c => c.SetLayoutHorizontal());
                PerformLayoutCalculation(layoutRoot, e => e.CalculateLayoutInputVertical());
                PerformLayoutControl(layoutRoot, c => c.SetLayoutVertical());
            }
            finally { s_Rebuilding.Remove(layoutRoot); }
        }

        /// <summary>The stand-in rebuilds the nearest layout root at once.</summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null) return;
            var root = rect;
            for (var t = rect.parent as RectTransform; t != null && HasGroup(t); t = t.parent as RectTransform) root = t;
            ForceRebuildLayoutImmediate(root);
        }

        private static bool HasGroup(Transform t)
        {
            foreach (var c in t.GetComponents<Component>())
                if (c is ILayoutGroup && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled)) return true;
            return false;
        }

        private static List<T> Active<T>(Transform t) where T : class
        {
            var list = new List<T>();
            foreach (var c in t.GetComponents<Component>())
            {
                var x = c as T;
                if (x == null) continue;
                var b = c as Behaviour;
                if (b != null && !b.isActiveAndEnabled) continue;
                list.Add(x);
            }
            return list;
        }

        private static void PerformLayoutCalculation(RectTransform rect, Action<ILayoutElement> action)
        {
            if (rect == null || !rect.gameObject.activeInHierarchy) return;
            // A rect with no layout element ends the walk: what lies below lays itself out.
            var elements = Active<ILayoutElement>(rect);
            if (elements.Count == 0) return;
            for (int i = 0; i < rect.childCount; i++) PerformLayoutCalculation(rect.GetChild(i) as RectTransform, action);
            foreach (var e in elements) action(e);
        }

        private static void PerformLayoutControl(RectTransform rect, Action<ILayoutController> action)
        {
            if (rect == null || !rect.gameObject.activeInHierarchy) return;
            var controllers = Active<ILayoutController>(rect);
            if (controllers.Count == 0) return;
            foreach (var c in controllers) if (c is ILayoutSelfController) action(c);
            foreach (var c in controllers) if (!(c is ILayoutSelfController)) action(c);
            for (int i = 0; i < rect.childCount; i++) PerformLayoutControl(rect.GetChild(i) as RectTransform, action);
        }
    }

    public class LayoutElement : UIBehaviour, ILayoutElement, ILayoutIgnorer
    {
        [SerializeField] private bool m_IgnoreLayout;
        [SerializeField] private float m_MinWidth = -1f, m_MinHeight = -1f, m_PreferredWidth = -1f, m_PreferredHeight = -1f, m_FlexibleWidth = -1f, m_FlexibleHeight = -1f;
        [SerializeField] private int m_LayoutPriority = 1;

        /// <summary>
        /// Unlike Unity, whose layout setters mark the layout dirty only when the value actually
        /// changes, each setter in this stub rebuilds even when given the value it already holds.
        /// </summary>
        public virtual bool ignoreLayout { get { return this.m_IgnoreLayout; } set { this.m_IgnoreLayout = value; this.SetDirty(); } }
        public virtual float minWidth { get { return this.m_MinWidth; } set { this.m_MinWidth = value; this.SetDirty(); } }
        public virtual float minHeight { get { return this.m_MinHeight; } set { this.m_MinHeight = value; this.SetDirty(); } }
        public virtual float preferredWidth { get { return this.m_PreferredWidth; } set { this.m_PreferredWidth = value; this.SetDirty(); } }
        public virtual float preferredHeight { get { return this.m_PreferredHeight; } set { this.m_PreferredHeight = value; this.SetDirty(); } }
        public virtual float flexibleWidth { get { return this.m_FlexibleWidth; } set { this.m_FlexibleWidth = value; this.SetDirty(); } }
        public virtual float flexibleHeight { get { return this.m_FlexibleHeight; } set { this.m_FlexibleHeight = value; this.SetDirty(); } }
        public virtual int layoutPriority { get { return this.m_LayoutPriority; } set { this.m_LayoutPriority = value; this.SetDirty(); } }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }

        /// <summary>
        /// Unity's LayoutElement also marks the layout dirty on enable, on disable and when its
        /// parent changes. This stub overrides none of these, so only a setter call relayouts.
        /// </summary>
        protected void SetDirty()
        {
            if (!this.IsActive()) return;
            LayoutRebuilder.MarkLayoutForRebuild(this.transform as RectTransform);
        }
    }

    public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutGroup
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        private readonly Vector2[] m_Min = new Vector2[1], m_Preferred = new Vector2[1], m_Flexible = new Vector2[1];
        private List<RectTransform> m_RectChildren = new List<RectTransform>();

        public RectOffset padding { get { return this.m_Padding; } set { this.m_Padding = value; this.SetDirty(); } }
        public TextAnchor childAlignment { get { return this.m_ChildAlignment; } set { this.m_ChildAlignment = value; this.SetDirty(); } }

        protected RectTransform rectTransform { get { return this.transform as RectTransform; } }
        protected List<RectTransform> rectChildren { get { return this.m_RectChildren; } }

        public virtual void CalculateLayoutInputHorizontal()
        {
            this.m_RectChildren.Clear();
            var rt = this.rectTransform;
            if (rt == null) return;
            for (int i = 0; i < rt.childCount; i++)
            {
                var child = rt.GetChild(i) as RectTransform;
                if (child == null || !child.gameObject.activeInHierarchy) continue;
                bool ignore = false;
                foreach (var c in child.GetComponents<Component>())
                {
                    var ig = c as ILayoutIgnorer;
                    if (ig != null && ig.ignoreLayout && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled)) { ignore = true; break; }
                }
                if (!ignore) this.m_RectChildren.Add(child);
            }
        }

        public abstract void CalculateLayoutInputVertical();
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        public virtual float minWidth { get { return this.GetTotalMinSize(0); } }
        public virtual float preferredWidth { get { return this.GetTotalPreferredSize(0); } }
        public virtual float flexibleWidth { get { return this.GetTotalFlexibleSize(0); } }
        public virtual float minHeight { get { return this.GetTotalMinSize(1); } }
        public virtual float preferredHeight { get { return this.GetTotalPreferredSize(1); } }
        public virtual float flexibleHeight { get { return this.GetTotalFlexibleSize(1); } }
        public virtual int layoutPriority { get { return 0; } }

        protected float GetTotalMinSize(int axis) { return this.m_Min[0][axis]; }
        protected float GetTotalPreferredSize(int axis) { return this.m_Preferred[0][axis]; }
        protected float GetTotalFlexibleSize(int axis) { return this.m_Flexible[0][axis]; }

        protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
        {
            var v = this.m_Min[0]; v[axis] = totalMin; this.m_Min[0] = v;
            v = this.m_Preferred[0]; v[axis] = totalPreferred; this.m_Preferred[0] = v;
            v = this.m_Flexible[0]; v[axis] = totalFlexible; this.m_Flexible[0] = v;
        }

        /// <summary>Where along the axis the leftover space goes: 0 start, 0.5 middle, 1 end.</summary>
        protected float GetAlignmentOnAxis(int axis)
        {
            int a = (int)this.m_ChildAlignment;
            return axis == 0 ? (a % 3) * 0.5f : (a / 3) * 0.5f;
        }

        protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
        {
            float requiredSpace = requiredSpaceWithoutPadding + (axis == 0 ? this.m_Padding.horizontal : this.m_Padding.vertical);
            float available = this.rectTransform.rect.size[axis];
            float surplus = available - requiredSpace;
            return (axis == 0 ? this.m_Padding.left : this.m_Padding.top) + surplus * this.GetAlignmentOnAxis(axis);
        }

        /// <summary>Places the child along the axis: pos from the parent's top-left, size as given.</summary>
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            if (rect == null) return;
            rect.SetInsetAndSizeFromParentEdge(axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top, pos, size);
        }

        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos)
        {
            if (rect == null) return;
            rect.SetInsetAndSizeFromParentEdge(axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top, pos, rect.sizeDelta[axis]);
        }

        protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, int axis) { this.SetLayoutInputForAxis(totalMin, totalPreferred, 0f, axis); }

        protected void SetDirty()
        {
            if (!this.IsActive()) return;
            LayoutRebuilder.MarkLayoutForRebuild(this.rectTransform);
        }

        /// <summary>
        /// Unity's LayoutGroup also marks itself dirty on disable and when its children change.
        /// Here only enabling and the setters do.
        /// </summary>
        protected override void OnEnable() { base.OnEnable(); this.SetDirty(); }
        /// <summary>
        /// In Unity a root layout group marks itself dirty here when its rect is resized. This stub
        /// does not, so the children keep their old places until something else triggers a rebuild.
        /// </summary>
        protected override void OnRectTransformDimensionsChange() { base.OnRectTransformDimensionsChange(); }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;
        [SerializeField] protected bool m_ChildForceExpandWidth = true;
        [SerializeField] protected bool m_ChildForceExpandHeight = true;
        [SerializeField] protected bool m_ChildControlWidth = true;
        [SerializeField] protected bool m_ChildControlHeight = true;
        /// <summary>
        /// This stub never reads the scale flags. In Unity, setting one makes the sizes and
        /// positions on that axis use the child's local scale.
        /// </summary>
        [SerializeField] protected bool m_ChildScaleWidth;
        [SerializeField] protected bool m_ChildScaleHeight;
        [SerializeField] protected bool m_ReverseArrangement;


        private void GetChildSizes(RectTransform child, int axis, bool controlSize, bool childForceExpand, out float min, out float preferred, out float flexible)
        {
            if (!controlSize) { min = preferred = child.sizeDelta[axis]; flexible = 0f; }
            else
            {
                min = LayoutUtility.GetMinSize(child, axis);
                preferred = LayoutUtility.GetPreferredSize(child, axis);
                flexible = LayoutUtility.GetFlexibleSize(child, axis);
            }
            if (childForceExpand) flexible = Mathf.Max(flexible, 1f);
        }

        protected void CalcAlongAxis(int axis, bool isVertical)
        {
            float combinedPadding = axis == 0 ? this.padding.horizontal : this.padding.vertical;
            bool controlSize = axis == 0 ? this.m_ChildControlWidth : this.m_ChildControlHeight;
            bool childForceExpand = axis == 0 ? this.m_ChildForceExpandWidth : this.m_ChildForceExpandHeight;
            float totalMin = combinedPadding, totalPreferred = combinedPadding, totalFlexible = 0f;
            bool alongOtherAxis = isVertical ^ (axis == 1);
            int count = this.rectChildren.Count;
            for (int i = 0; i < count; i++)
            {
                float min, preferred, flexible;
                this.GetChildSizes(this.rectChildren[i], axis, controlSize, childForceExpand, out min, out preferred, out flexible);
                if (alongOtherAxis)
                {
                    totalMin = Mathf.Max(min + combinedPadding, totalMin);
                    totalPreferred = Mathf.Max(preferred + combinedPadding, totalPreferred);
                    totalFlexible = Mathf.Max(flexible, totalFlexible);
                }
                else
                {
                    totalMin += min + this.m_Spacing;
                    totalPreferred += preferred + this.m_Spacing;
                    totalFlexible += flexible;
                }
            }
            if (!alongOtherAxis && count > 0) { totalMin -= this.m_Spacing; totalPreferred -= this.m_Spacing; }
            totalPreferred = Mathf.Max(totalMin, totalPreferred);
            this.SetLayoutInputForAxis(totalMin, totalPreferred, totalFlexible, axis);
        }

        protected void SetChildrenAlongAxis(int axis, bool isVertical)
        {
            float size = this.rectTransform.rect.size[axis];
            bool controlSize = axis == 0 ? this.m_ChildControlWidth : this.m_ChildControlHeight;
            bool childForceExpand = axis == 0 ? this.m_ChildForceExpandWidth : this.m_ChildForceExpandHeight;
            float alignmentOnAxis = this.GetAlignmentOnAxis(axis);
            bool alongOtherAxis = isVertical ^ (axis == 1);
            int count = this.rectChildren.Count;
            if (alongOtherAxis)
            {
                float innerSize = size - (axis == 0 ? this.padding.horizontal : this.padding.vertical);
                for (int i = 0; i < count; i++)
                {
                    var child = this.rectChildren[i];
                    float min, preferred, flexible;
                    this.GetChildSizes(child, axis, controlSize, childForceExpand, out min, out preferred, out flexible);
                    float requiredSpace = Mathf.Clamp(innerSize, min, flexible > 0 ? size : preferred);
                    float startOffset = this.GetStartOffset(axis, requiredSpace);
                    if (controlSize) this.SetChildAlongAxis(child, axis, startOffset, requiredSpace);
                    else this.SetChildAlongAxis(child, axis, startOffset + (requiredSpace - child.sizeDelta[axis]) * alignmentOnAxis);
                }
                return;
            }

            float pos = axis == 0 ? this.padding.left : this.padding.top;
            float itemFlexibleMultiplier = 0f;
            float surplusSpace = size - this.GetTotalPreferredSize(axis);
            if (surplusSpace > 0f)
            {
                if (this.GetTotalFlexibleSize(axis) == 0f) pos = this.GetStartOffset(axis, this.GetTotalPreferredSize(axis) - (axis == 0 ? this.padding.horizontal : this.padding.vertical));
                else if (this.GetTotalFlexibleSize(axis) > 0f) itemFlexibleMultiplier = surplusSpace / this.GetTotalFlexibleSize(axis);
            }
            float minMaxLerp = 0f;
            if (this.GetTotalMinSize(axis) != this.GetTotalPreferredSize(axis))
                minMaxLerp = Mathf.Clamp01((size - this.GetTotalMinSize(axis)) / (this.GetTotalPreferredSize(axis) - this.GetTotalMinSize(axis)));

            for (int n = 0; n < count; n++)
            {
                var child = this.rectChildren[this.m_ReverseArrangement ? count - 1 - n : n];
                float min, preferred, flexible;
                this.GetChildSizes(child, axis, controlSize, childForceExpand, out min, out preferred, out flexible);
                float childSize = Mathf.Lerp(min, preferred, minMaxLerp) + flexible * itemFlexibleMultiplier;
                if (controlSize) this.SetChildAlongAxis(child, axis, pos, childSize);
                else this.SetChildAlongAxis(child, axis, pos + (childSize - child.sizeDelta[axis]) * alignmentOnAxis);
                pos += childSize + this.m_Spacing;
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override void CalculateLayoutInputHorizontal() { base.CalculateLayoutInputHorizontal(); this.CalcAlongAxis(0, false); }
        public override void CalculateLayoutInputVertical() { this.CalcAlongAxis(1, false); }
        public override void SetLayoutHorizontal() { this.SetChildrenAlongAxis(0, false); }
        public override void SetLayoutVertical() { this.SetChildrenAlongAxis(1, false); }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override void CalculateLayoutInputHorizontal() { base.CalculateLayoutInputHorizontal(); this.CalcAlongAxis(0, true); }
        public override void CalculateLayoutInputVertical() { this.CalcAlongAxis(1, true); }
        public override void SetLayoutHorizontal() { this.SetChildrenAlongAxis(0, true); }
        public override void SetLayoutVertical() { this.SetChildrenAlongAxis(1, true); }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        [SerializeField] protected Corner m_StartCorner = Corner.UpperLeft;
        [SerializeField] protected Axis m_StartAxis = Axis.Horizontal;
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField] protected Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] protected int m_ConstraintCount = 2;

        public int constraintCount { get { return this.m_ConstraintCount; } set { this.m_ConstraintCount = Mathf.Max(1, value); this.SetDirty(); } }

        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();
            int minColumns, preferredColumns;
            if (this.m_Constraint == Constraint.FixedColumnCount) minColumns = preferredColumns = this.m_ConstraintCount;
            else if (this.m_Constraint == Constraint.FixedRowCount) minColumns = preferredColumns = Mathf.CeilToInt(this.rectChildren.Count / (float)this.m_ConstraintCount - 0.001f);
            else { minColumns = 1; preferredColumns = Mathf.CeilToInt(Mathf.Sqrt(this.rectChildren.Count)); }
            this.SetLayoutInputForAxis(
                this.padding.horizontal + (this.m_CellSize.x + this.m_Spacing.x) * minColumns - this.m_Spacing.x,
                this.padding.horizontal + (this.m_CellSize.x + this.m_Spacing.x) * preferredColumns - this.m_Spacing.x, -1f, 0);
        }

        public override void CalculateLayoutInputVertical()
        {
            int minRows;
            if (this.m_Constraint == Constraint.FixedColumnCount) minRows = Mathf.CeilToInt(this.rectChildren.Count / (float)this.m_ConstraintCount - 0.001f);
            else if (this.m_Constraint == Constraint.FixedRowCount) minRows = this.m_ConstraintCount;
            else
            {
                float width = this.rectTransform.rect.width;
                int cellCountX = Mathf.Max(1, Mathf.FloorToInt((width - this.padding.horizontal + this.m_Spacing.x + 0.001f) / (this.m_CellSize.x + this.m_Spacing.x)));
                minRows = Mathf.CeilToInt(this.rectChildren.Count / (float)cellCountX);
            }
            float minSpace = this.padding.vertical + (this.m_CellSize.y + this.m_Spacing.y) * minRows - this.m_Spacing.y;
            this.SetLayoutInputForAxis(minSpace, minSpace, -1f, 1);
        }

        public override void SetLayoutHorizontal() { this.SetCellsAlongAxis(0); }
        public override void SetLayoutVertical() { this.SetCellsAlongAxis(1); }

        private void SetCellsAlongAxis(int axis)
        {
            int count = this.rectChildren.Count;
            if (axis == 0)
            {
                foreach (var c in this.rectChildren)
                {
                    c.anchorMin = Vector2.up; c.anchorMax = Vector2.up;
                    c.sizeDelta = this.m_CellSize;
                }
                return;
            }

            var size = this.rectTransform.rect.size;
            int cellCountX, cellCountY;
            if (this.m_Constraint == Constraint.FixedColumnCount)
            {
                cellCountX = this.m_ConstraintCount;
                cellCountY = count > cellCountX ? count / cellCountX + (count % cellCountX > 0 ? 1 : 0) : 1;
            }
            else if (this.m_Constraint == Constraint.FixedRowCount)
            {
                cellCountY = this.m_ConstraintCount;
                cellCountX = count > cellCountY ? count / cellCountY + (count % cellCountY > 0 ? 1 : 0) : 1;
            }
            else
            {
                cellCountX = this.m_CellSize.x + this.m_Spacing.x <= 0 ? int.MaxValue : Mathf.Max(1, Mathf.FloorToInt((size.x - this.padding.horizontal + this.m_Spacing.x + 0.001f) / (this.m_CellSize.x + this.m_Spacing.x)));
                cellCountY = this.m_CellSize.y + this.m_Spacing.y <= 0 ? int.MaxValue : Mathf.Max(1, Mathf.FloorToInt((size.y - this.padding.vertical + this.m_Spacing.y + 0.001f) / (this.m_CellSize.y + this.m_Spacing.y)));
            }

            int cornerX = (int)this.m_StartCorner % 2, cornerY = (int)this.m_StartCorner / 2;
            int cellsPerMainAxis, actualCellCountX, actualCellCountY;
            if (this.m_StartAxis == Axis.Horizontal)
            {
                cellsPerMainAxis = cellCountX;
                actualCellCountX = Mathf.Clamp(cellCountX, 1, Math.Max(1, count));
                actualCellCountY = Mathf.Clamp(cellCountY, 1, Mathf.CeilToInt(count / (float)cellsPerMainAxis));
            }
            else
            {
                cellsPerMainAxis = cellCountY;
                actualCellCountY = Mathf.Clamp(cellCountY, 1, Math.Max(1, count));
                actualCellCountX = Mathf.Clamp(cellCountX, 1, Mathf.CeilToInt(count / (float)cellsPerMainAxis));
            }

            var requiredSpace = new Vector2(actualCellCountX * this.m_CellSize.x + (actualCellCountX - 1) * this.m_Spacing.x,
                                            actualCellCountY * this.m_CellSize.y + (actualCellCountY - 1) * this.m_Spacing.y);
            var startOffset = new Vector2(this.GetStartOffset(0, requiredSpace.x), this.GetStartOffset(1, requiredSpace.y));

            for (int i = 0; i < count; i++)
            {
                int positionX, positionY;
                if (this.m_StartAxis == Axis.Horizontal) { positionX = i % cellsPerMainAxis; positionY = i / cellsPerMainAxis; }
                else { positionX = i / cellsPerMainAxis; positionY = i % cellsPerMainAxis; }
                if (cornerX == 1) positionX = actualCellCountX - 1 - positionX;
                if (cornerY == 1) positionY = actualCellCountY - 1 - positionY;
                this.SetChildAlongAxis(this.rectChildren[i], 0, startOffset.x + (this.m_CellSize.x + this.m_Spacing.x) * positionX, this.m_CellSize.x);
                this.SetChildAlongAxis(this.rectChildren[i], 1, startOffset.y + (this.m_CellSize.y + this.m_Spacing.y) * positionY, this.m_CellSize.y);
            }
        }
    }

    public class ContentSizeFitter : UIBehaviour, ILayoutSelfController
    {
        public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }

        [SerializeField] protected FitMode m_HorizontalFit = FitMode.Unconstrained;
        [SerializeField] protected FitMode m_VerticalFit = FitMode.Unconstrained;


        private void HandleSelfFittingAlongAxis(int axis)
        {
            var rt = this.transform as RectTransform;
            var fitting = axis == 0 ? this.m_HorizontalFit : this.m_VerticalFit;
            if (rt == null || fitting == FitMode.Unconstrained) return;
            float size = fitting == FitMode.MinSize ? LayoutUtility.GetMinSize(rt, axis) : LayoutUtility.GetPreferredSize(rt, axis);
            rt.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, size);
        }

        public virtual void SetLayoutHorizontal() { this.HandleSelfFittingAlongAxis(0); }
        public virtual void SetLayoutVertical() { this.HandleSelfFittingAlongAxis(1); }

        protected void SetDirty()
        {
            if (!this.IsActive()) return;
            LayoutRebuilder.MarkLayoutForRebuild(this.transform as RectTransform);
        }

        /// <summary>
        /// Unity's ContentSizeFitter also marks itself dirty when its rect's dimensions change.
        /// This stub does so only on enable.
        /// </summary>
        protected override void OnEnable() { base.OnEnable(); this.SetDirty(); }
    }

    public class AspectRatioFitter : UIBehaviour, ILayoutSelfController
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }

        [SerializeField] private AspectMode m_AspectMode = AspectMode.None;
        [SerializeField] private float m_AspectRatio = 1f;


        private void UpdateRect()
        {
            var rt = this.transform as RectTransform;
            if (!this.IsActive() || rt == null || this.m_AspectRatio <= 0f) return;
            switch (this.m_AspectMode)
            {
                case AspectMode.WidthControlsHeight: rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rt.rect.width / this.m_AspectRatio); break;
                case AspectMode.HeightControlsWidth: rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rt.rect.height * this.m_AspectRatio); break;
            }
        }

        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
        /// <summary>
        /// The rect is sized only on enable here. Unity also resizes it when its dimensions change
        /// and when the mode or ratio is set.
        /// </summary>
        protected override void OnEnable() { base.OnEnable(); this.UpdateRect(); }
    }
}

// Stand-in for the Unity engine (UnityEngine): written from the game's calls; not Unity's code.
// Transform hierarchy (local/world pose, parenting, siblings) and RectTransform (anchors, pivot, size, rect).
// Every GameObject of this stand-in carries a RectTransform, so UI and world code both find what they ask for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform __parent;
        internal readonly List<Transform> __children = new List<Transform>();
        internal Vector3 __localPosition;
        internal Quaternion __localRotation = Quaternion.identity;
        internal Vector3 __localScale = Vector3.one;

        protected Transform() { }

        internal virtual Vector3 GetLocalPos() => __localPosition;
        internal virtual void SetLocalPos(Vector3 v) { __localPosition = v; }

        public Vector3 localPosition { get => GetLocalPos(); set { SetLocalPos(value); hasChanged = true; } }
        public Quaternion localRotation { get => __localRotation; set { __localRotation = value; hasChanged = true; } }
        public Vector3 localScale { get => __localScale; set { __localScale = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get => __localRotation.eulerAngles; set { __localRotation = Quaternion.Euler(value); hasChanged = true; } }
        public bool hasChanged { get; set; } = true;

        public Vector3 position
        {
            get => __parent == null ? localPosition : __parent.localToWorldMatrix.MultiplyPoint3x4(localPosition);
            set => localPosition = __parent == null ? value : __parent.worldToLocalMatrix.MultiplyPoint3x4(value);
        }
        public Quaternion rotation
        {
            get => __parent == null ? __localRotation : __parent.rotation * __localRotation;
            set => localRotation = __parent == null ? value : Quaternion.Inverse(__parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => __parent == null ? __localScale : Vector3.Scale(__parent.lossyScale, __localScale);

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var m = Matrix4x4.TRS(localPosition, __localRotation, __localScale);
                return __parent == null ? m : __parent.localToWorldMatrix * m;
            }
        }
        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        public Vector3 TransformPoint(Vector3 position) => localToWorldMatrix.MultiplyPoint3x4(position);
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 position) => worldToLocalMatrix.MultiplyPoint3x4(position);
        public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));

        // ---- hierarchy ----

        public Transform parent { get => __parent; set => SetParent(value, true); }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == __parent) return;
            for (var t = parent; t != null; t = t.__parent)
                if (t == this) { Debug.LogError("Cannot set the parent of '" + name + "' to itself or its child."); return; }
            Vector3 wp = default, ws = default;
            Quaternion wr = default;
            if (worldPositionStays) { wp = position; wr = rotation; ws = lossyScale; }
            bool wasActive = __go.activeInHierarchy;
            __parent?.__children.Remove(this);
            __parent = parent;
            if (parent != null)
            {
                parent.__children.Add(this);
                SetSceneRecursive(__go, parent.__go.__scene);
            }
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                var ps = parent == null ? Vector3.one : parent.lossyScale;
                __localScale = new Vector3(ps.x != 0 ? ws.x / ps.x : ws.x, ps.y != 0 ? ws.y / ps.y : ws.y, ps.z != 0 ? ws.z / ps.z : ws.z);
            }
            hasChanged = true;
            bool nowActive = __go.activeInHierarchy;
            if (wasActive != nowActive) EngineLoop.HierarchyActiveChanged(__go, nowActive);
            EngineLoop.SendTransformMessages(this, parent);
        }

        static void SetSceneRecursive(GameObject go, int scene)
        {
            go.__scene = scene;
            foreach (var c in go.__transform.__children) SetSceneRecursive(c.__go, scene);
        }

        public Transform root { get { var t = this; while (t.__parent != null) t = t.__parent; return t; } }
        public int childCount => __children.Count;
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= __children.Count) throw new UnityException("Transform child out of bounds");
            return __children[index];
        }
        public void SetSiblingIndex(int index)
        {
            if (__parent == null) return;
            var list = __parent.__children;
            list.Remove(this);
            index = Mathf.Clamp(index, 0, list.Count);
            list.Insert(index, this);
            EngineLoop.SendTransformMessages(null, __parent);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public bool IsChildOf(Transform parent)
        {
            for (var t = this; t != null; t = t.__parent) if (t == parent) return true;
            return false;
        }
        public Transform Find(string n)
        {
            if (n == null) return null;
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                if (part == "..") { t = t.__parent; if (t == null) return null; continue; }
                Transform found = null;
                foreach (var c in t.__children) if (c.__go.__name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => __children.ToArray().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }

        internal Vector2 __anchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 __anchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 __anchoredPosition;
        internal Vector2 __sizeDelta = new Vector2(100f, 100f);
        internal Vector2 __pivot = new Vector2(0.5f, 0.5f);

        public RectTransform() { }

        Rect ParentRect => __parent is RectTransform p ? p.rect : default;
        Vector2 AnchorReference
        {
            get
            {
                var pr = ParentRect;
                var a = new Vector2(Mathf.LerpUnclamped(__anchorMin.x, __anchorMax.x, __pivot.x), Mathf.LerpUnclamped(__anchorMin.y, __anchorMax.y, __pivot.y));
                return pr.position + Vector2.Scale(a, pr.size);
            }
        }
        internal override Vector3 GetLocalPos() { var r = AnchorReference + __anchoredPosition; return new Vector3(r.x, r.y, __localPosition.z); }
        internal override void SetLocalPos(Vector3 v) { __anchoredPosition = (Vector2)v - AnchorReference; __localPosition = v; }

        public Vector2 anchorMin { get => __anchorMin; set { __anchorMin = value; hasChanged = true; } }
        public Vector2 anchorMax { get => __anchorMax; set { __anchorMax = value; hasChanged = true; } }
        public Vector2 anchoredPosition { get => __anchoredPosition; set { __anchoredPosition = value; hasChanged = true; } }
        public Vector3 anchoredPosition3D
        {
            get => new Vector3(__anchoredPosition.x, __anchoredPosition.y, __localPosition.z);
            set { __anchoredPosition = value; __localPosition.z = value.z; hasChanged = true; }
        }
        public Vector2 sizeDelta { get => __sizeDelta; set { __sizeDelta = value; hasChanged = true; } }
        public Vector2 pivot { get => __pivot; set { __pivot = value; hasChanged = true; } }

        public Rect rect
        {
            get
            {
                var ps = ParentRect.size;
                var size = new Vector2(ps.x * (__anchorMax.x - __anchorMin.x) + __sizeDelta.x, ps.y * (__anchorMax.y - __anchorMin.y) + __sizeDelta.y);
                return new Rect(-__pivot.x * size.x, -__pivot.y * size.y, size.x, size.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            var ps = ParentRect.size;
            var sd = __sizeDelta;
            sd[i] = size - ps[i] * (__anchorMax[i] - __anchorMin[i]);
            sizeDelta = sd;
        }
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchorValue = end ? 1 : 0;
            var amin = __anchorMin; amin[axis] = anchorValue; __anchorMin = amin;
            var amax = __anchorMax; amax[axis] = anchorValue; __anchorMax = amax;
            var sd = __sizeDelta; sd[axis] = size; __sizeDelta = sd;
            var ap = __anchoredPosition;
            ap[axis] = end ? -inset - size * (1 - __pivot[axis]) : inset + size * __pivot[axis];
            anchoredPosition = ap;
        }
    }
}

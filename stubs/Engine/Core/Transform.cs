// Stand-in for the engine: Transform and RectTransform (hierarchy, local/world placement, UI rectangles).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            bool was = go.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            // With worldPositionStays, this stub restores only the world position and rotation, so
            // localScale stays as it was. Unity also adjusts the local scale so that the world
            // scale is kept.
            if (worldPositionStays) { position = pos; rotation = rot; }
            if (was != go.activeInHierarchy) PlayerLoop.Propagate(go, !was);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            var q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT == null ? q : parentT.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = Quaternion.Inverse(localRotation) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPosition);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }
        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        internal virtual void CopyFrom(Transform t) { localPosition = t.localPosition; localRotation = t.localRotation; localScale = t.localScale; }

        // Swaps this transform for a RectTransform in the hierarchy (AddComponent<RectTransform>).
        internal Transform ReplaceWith(RectTransform r)
        {
            r.CopyFrom(this);
            r.parentT = parentT;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = r;
            r.children = children;
            foreach (var c in children) c.parentT = r;
            go.components[0] = r;
            destroyed = true;
            return r;
        }
    }

    public class RectTransform : Transform
    {
        Vector2 anchorMinField = new Vector2(0.5f, 0.5f), anchorMaxField = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get => anchorMinField; set { var a = anchoredPosition; anchorMinField = value; anchoredPosition = a; } }
        public Vector2 anchorMax { get => anchorMaxField; set { var a = anchoredPosition; anchorMaxField = value; anchoredPosition = a; } }

        Rect ParentRect => parentT is RectTransform p ? p.rect : new Rect(0, 0, 0, 0);
        // Point of the parent's rectangle that anchoredPosition is measured from.
        Vector2 AnchorReference
        {
            get
            {
                var pr = ParentRect;
                var a = anchorMin + Vector2.Scale(anchorMax - anchorMin, pivot);
                return new Vector2(pr.x + pr.width * a.x, pr.y + pr.height * a.y);
            }
        }
        public Vector2 anchoredPosition
        {
            get => (Vector2)localPosition - AnchorReference;
            set { var p = value + AnchorReference; localPosition = new Vector3(p.x, p.y, localPosition.z); }
        }
        public Rect rect
        {
            get
            {
                var pr = ParentRect;
                float w = pr.width * (anchorMax.x - anchorMin.x) + sizeDelta.x, h = pr.height * (anchorMax.y - anchorMin.y) + sizeDelta.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set
            {
                var d = value - offsetMin;
                sizeDelta = sizeDelta - d;
                anchoredPosition = anchoredPosition + Vector2.Scale(d, Vector2.one - pivot);
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set
            {
                var d = value - offsetMax;
                sizeDelta = sizeDelta + d;
                anchoredPosition = anchoredPosition + Vector2.Scale(d, pivot);
            }
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
        }
        internal override void CopyFrom(Transform t)
        {
            if (t is RectTransform r) { anchorMinField = r.anchorMinField; anchorMaxField = r.anchorMaxField; pivot = r.pivot; sizeDelta = r.sizeDelta; }
            base.CopyFrom(t);
        }
    }
}

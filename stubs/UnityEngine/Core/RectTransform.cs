// Stand-in for the Unity engine: RectTransform, a Transform with anchors, pivot and size kept as plain values.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchoredPosition, m_SizeDelta = new Vector2(100f, 100f), m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        /// <summary>
        /// This stub never raises the event, unlike Unity, which raises it when driven properties
        /// need to be applied again.
        /// </summary>
        public static event Action<RectTransform> reapplyDrivenProperties;

        public Vector2 anchorMin { get => m_AnchorMin; set { var r = rect; m_AnchorMin = value; Changed(r); } }
        public Vector2 anchorMax { get => m_AnchorMax; set { var r = rect; m_AnchorMax = value; Changed(r); } }
        public Vector2 pivot { get => m_Pivot; set { var r = rect; m_Pivot = value; Changed(r); } }
        public Vector2 sizeDelta { get => m_SizeDelta; set { var r = rect; m_SizeDelta = value; Changed(r); } }
        public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }
        public Vector3 anchoredPosition3D
        {
            get => new Vector3(m_AnchoredPosition.x, m_AnchoredPosition.y, localPosition.z);
            set { m_AnchoredPosition = new Vector2(value.x, value.y); m_LocalPosition.z = value.z; }
        }

        // The point of the parent's rect that anchoredPosition is measured from.
        Vector2 AnchorReference
        {
            get
            {
                if (!(m_Parent is RectTransform p)) return Vector2.zero;
                var r = p.rect;
                return new Vector2(r.x + r.width * Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x), r.y + r.height * Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
            }
        }

        internal override Vector3 LocalPos
        {
            get { var a = AnchorReference + m_AnchoredPosition; return new Vector3(a.x, a.y, m_LocalPosition.z); }
            set { m_AnchoredPosition = new Vector2(value.x, value.y) - AnchorReference; m_LocalPosition = new Vector3(0f, 0f, value.z); }
        }

        // The parent's rect size (a root has no parent rect: its anchors then span a zero-sized area).
        Vector2 ParentSize => m_Parent is RectTransform p ? p.rect.size : Vector2.zero;

        public Rect rect
        {
            get
            {
                var ps = ParentSize;
                var size = new Vector2((m_AnchorMax.x - m_AnchorMin.x) * ps.x + m_SizeDelta.x, (m_AnchorMax.y - m_AnchorMin.y) * ps.y + m_SizeDelta.y);
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get => m_AnchoredPosition - Mul(m_SizeDelta, m_Pivot);
            set
            {
                var r = rect;
                var offset = value - offsetMin;
                m_SizeDelta -= offset;
                m_AnchoredPosition += Mul(offset, Vector2.one - m_Pivot);
                Changed(r);
            }
        }

        public Vector2 offsetMax
        {
            get => m_AnchoredPosition + Mul(m_SizeDelta, Vector2.one - m_Pivot);
            set
            {
                var r = rect;
                var offset = value - offsetMax;
                m_SizeDelta += offset;
                m_AnchoredPosition += Mul(offset, m_Pivot);
                Changed(r);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            var ps = ParentSize;
            var sd = m_SizeDelta;
            sd[i] = size - ps[i] * (m_AnchorMax[i] - m_AnchorMin[i]);
            sizeDelta = sd;
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            var r = rect;
            int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1f : 0f;
            var min = m_AnchorMin; min[axis] = anchor; m_AnchorMin = min;
            var max = m_AnchorMax; max[axis] = anchor; m_AnchorMax = max;
            var sd = m_SizeDelta; sd[axis] = size; m_SizeDelta = sd;
            var ap = m_AnchoredPosition;
            ap[axis] = end ? -inset - size * (1f - m_Pivot[axis]) : inset + size * m_Pivot[axis];
            m_AnchoredPosition = ap;
            Changed(r);
        }

        /// <summary>The corners of the rect in world space: bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            var m = localToWorldMatrix;
            for (int i = 0; i < 4; i++) fourCornersArray[i] = m.MultiplyPoint3x4(fourCornersArray[i]);
        }

        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        /// <summary>
        /// The body is empty because the rect is worked out again on each read here, unlike Unity,
        /// which recomputes and caches the rect when this is called.
        /// </summary>
        public void ForceUpdateRectTransforms() { }

        static Vector2 Mul(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);

        // Unity tells the object's scripts when its rect's size has changed.
        void Changed(Rect before)
        {
            if (rect.size != before.size && m_GameObject != null && m_GameObject.activeInHierarchy)
                PlayerLoop.Send(m_GameObject, "OnRectTransformDimensionsChange");
        }
    }

    [Flags]
    public enum DrivenTransformProperties
    {
        None = 0, All = -1, AnchoredPositionX = 2, AnchoredPositionY = 4, AnchoredPositionZ = 8, Rotation = 16,
        ScaleX = 32, ScaleY = 64, ScaleZ = 128, AnchorMinX = 256, AnchorMinY = 512, AnchorMaxX = 1024, AnchorMaxY = 2048,
        SizeDeltaX = 4096, SizeDeltaY = 8192, PivotX = 16384, PivotY = 32768,
        AnchoredPosition = AnchoredPositionX | AnchoredPositionY, AnchoredPosition3D = AnchoredPosition | AnchoredPositionZ,
        Scale = ScaleX | ScaleY | ScaleZ, AnchorMin = AnchorMinX | AnchorMinY, AnchorMax = AnchorMaxX | AnchorMaxY,
        Anchors = AnchorMin | AnchorMax, SizeDelta = SizeDeltaX | SizeDeltaY, Pivot = PivotX | PivotY
    }
}

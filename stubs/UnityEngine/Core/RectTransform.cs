// Stand-in for Unity's UnityEngine.RectTransform (engine stand-in, see README): anchors, pivot, size; nothing is laid out.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        Vector2 anchorMinValue = new Vector2(0.5f, 0.5f), anchorMaxValue = new Vector2(0.5f, 0.5f), pivotValue = new Vector2(0.5f, 0.5f);
        Vector2 size = new Vector2(100f, 100f);

        internal RectTransform() { }

        internal override void CopyLayout(Transform src)
        {
            base.CopyLayout(src);
            if (src is RectTransform r) { anchorMinValue = r.anchorMinValue; anchorMaxValue = r.anchorMaxValue; pivotValue = r.pivotValue; size = r.size; }
        }

        public Vector2 anchorMin { get => anchorMinValue; set => anchorMinValue = value; }
        public Vector2 anchorMax { get => anchorMaxValue; set => anchorMaxValue = value; }
        public Vector2 pivot { get => pivotValue; set => pivotValue = value; }
        public Vector2 sizeDelta { get => size; set => size = value; }

        // The rectangle of the parent (the screen for a root), in the parent's local space.
        Rect ParentRect => parentTransform is RectTransform p ? p.rect : new Rect(0, 0, Screen.width, Screen.height);

        // Where anchoredPosition is measured from: the anchors' point chosen by the pivot, in the parent's space.
        Vector2 AnchorReference
        {
            get
            {
                if (!(parentTransform is RectTransform)) return Vector2.zero;
                Rect r = ParentRect;
                Vector2 a = new Vector2(Mathf.LerpUnclamped(anchorMinValue.x, anchorMaxValue.x, pivotValue.x), Mathf.LerpUnclamped(anchorMinValue.y, anchorMaxValue.y, pivotValue.y));
                return new Vector2(r.x + r.width * a.x, r.y + r.height * a.y);
            }
        }

        public Vector2 anchoredPosition
        {
            get => (Vector2)localPos - AnchorReference;
            set { Vector2 p = value + AnchorReference; localPos = new Vector3(p.x, p.y, localPos.z); }
        }
        public Vector3 anchoredPosition3D
        {
            get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, localPos.z); }
            set { anchoredPosition = value; localPos.z = value.z; }
        }

        public Rect rect
        {
            get
            {
                Rect p = ParentRect;
                float w = size.x + p.width * (anchorMaxValue.x - anchorMinValue.x);
                float h = size.y + p.height * (anchorMaxValue.y - anchorMinValue.y);
                return new Rect(-pivotValue.x * w, -pivotValue.y * h, w, h);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float value)
        {
            Rect p = ParentRect;
            if (axis == Axis.Horizontal) size.x = value - p.width * (anchorMaxValue.x - anchorMinValue.x);
            else size.y = value - p.height * (anchorMaxValue.y - anchorMinValue.y);
        }
    }
}

// Stand-in for Unity's UnityEngine.UI.ScrollRect (engine stand-in, see README): drags and scrolls move the content within its bounds and raise
// onValueChanged with the normalized position; no inertia.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [System.NonSerialized] bool dragging;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        [System.Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }

        // How far the content reaches beyond the view (this object's rect) on each axis.
        Vector2 Hidden()
        {
            Rect view = ((RectTransform)transform).rect, c = m_Content.rect;
            return new Vector2(Mathf.Max(0f, c.width - view.width), Mathf.Max(0f, c.height - view.height));
        }

        public Vector2 normalizedPosition => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);

        // 0 at the left, 1 at the right (content anchored at the left and moved left by scrolling).
        public float horizontalNormalizedPosition
        {
            get
            {
                float hidden = Hidden().x;
                if (hidden <= 0f) return m_Content.anchoredPosition.x < 0f ? 1f : 0f;
                return -m_Content.anchoredPosition.x / hidden;
            }
        }

        // 1 at the top, 0 at the bottom (content anchored at the top and moved up by scrolling).
        public float verticalNormalizedPosition
        {
            get
            {
                float hidden = Hidden().y;
                if (hidden <= 0f) return m_Content.anchoredPosition.y > 0f ? 0f : 1f;
                return 1f - m_Content.anchoredPosition.y / hidden;
            }
            set
            {
                Vector2 p = m_Content.anchoredPosition;
                p.y = (1f - Mathf.Clamp01(value)) * Hidden().y;
                m_Content.anchoredPosition = p;
            }
        }

        void MoveContent(Vector2 delta)
        {
            Vector2 hidden = Hidden(), p = m_Content.anchoredPosition, before = p;
            if (m_Horizontal) p.x = Mathf.Clamp(p.x + delta.x, -hidden.x, 0f);
            if (m_Vertical) p.y = Mathf.Clamp(p.y + delta.y, 0f, hidden.y);
            m_Content.anchoredPosition = p;
            if (p != before) m_OnValueChanged.Invoke(normalizedPosition);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive()) return;
            dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!dragging || !IsActive() || m_Content == null) return;
            MoveContent(eventData.delta);
        }

        public virtual void OnEndDrag(PointerEventData eventData) => dragging = false;

        // A wheel step up shows what is above, as in Unity.
        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive() || m_Content == null) return;
            Vector2 d = data.scrollDelta;
            d.y = -d.y;
            MoveContent(d);
        }
    }
}

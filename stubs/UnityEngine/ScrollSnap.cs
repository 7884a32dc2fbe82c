// Stand-in for Unity UI Extensions' page-snapping horizontal scroll view (HorizontalScrollSnap).
// Nothing is drawn: it keeps which of its child pages is shown, turns the page on a horizontal drag
// of the pointer (the host's swipes) and tells of it through onPageChanged, which a prefab wires
// like a button's onClick.
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// A horizontal scroll that snaps to one of its child pages: while it is shown, a drag to the
    /// left turns to the next page and one to the right to the previous, no further than the first
    /// and the last; each turn places the pages so that the new one stands at the view's origin and
    /// raises onPageChanged with its index.
    /// </summary>
    public class HorizontalScrollSnap : UIBehaviour
    {
        [Serializable]
        public class PageChangedEvent : UnityEvent<int>
        {
        }

        /// <summary>The shortest horizontal drag, in pixels, that turns a page.</summary>
        private const float TurnDistance = 50f;

        public PageChangedEvent onPageChanged = new PageChangedEvent();

        private int m_Page;
        private Vector2 m_DragStart;

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
                m_DragStart = Input.mousePosition;
            if (!Input.GetMouseButtonUp(0))
                return;
            Vector2 drag = (Vector2)Input.mousePosition - m_DragStart;
            if (Mathf.Abs(drag.x) < TurnDistance || Mathf.Abs(drag.x) < Mathf.Abs(drag.y))
                return;
            int page = Mathf.Clamp(m_Page + (drag.x < 0f ? 1 : -1), 0, transform.m_Children.Count - 1);
            if (page == m_Page)
                return;
            m_Page = page;
            float width = ((RectTransform)transform).sizeDelta.x;
            for (int i = 0; i < transform.m_Children.Count; i++)
                transform.m_Children[i].localPosition = new Vector3((i - m_Page) * width, 0f, 0f);
            onPageChanged.Invoke(m_Page);
        }
    }
}

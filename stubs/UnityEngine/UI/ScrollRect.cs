// Plain stand-in for Unity's ScrollRect (UnityEngine.UI): a drag moves the content by the pointer's delta; no inertia or elasticity.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content != null)
            {
                SetContentAnchoredPosition(content.anchoredPosition + eventData.delta);
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            content.anchoredPosition = position;
        }
    }
}

/*
 * Virtual joystick built on ScrollRect: dragging moves the content, which is then clamped inside a
 * circle whose radius is half the RectTransform width. The clamped offset is stored in CurrPoint
 * for readers, and GameUIManager.IsDragJoy is set true while a drag is in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollCircle : ScrollRect
{
    public float Radius;
    public Vector2 CurrPoint;


    protected override void Start()
    {
        base.Start();
        // Taken from sizeDelta.x, so the radius assumes a width set by size rather than by
        // stretched anchors.
        Radius = GetComponent<RectTransform>().sizeDelta.x * 0.5f;
    }

    public void SetContentPos(Vector2 pos)
    {
        CurrPoint = pos;
        SetContentAnchoredPosition(pos);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);

        GameUIManager.Instance.IsDragJoy = true;

        var contentPostion = this.content.anchoredPosition;

        // Points outside the circle are pulled back along the same direction. With radius 100,
        // (120,160) has magnitude 200 and becomes (60,80).
        if (contentPostion.magnitude > Radius)
        {
            contentPostion = contentPostion.normalized * Radius;
            SetContentAnchoredPosition(contentPostion);
        }

        CurrPoint = contentPostion;
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        // Clears the drag flag; CurrPoint keeps its last value until the next drag or
        // SetContentPos.
        GameUIManager.Instance.IsDragJoy = false;

    }
}

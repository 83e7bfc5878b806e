/*
 * ScrollRect that lets its content move only vertically, no farther from the origin than half the
 * rect's height. During a drag it sets GameUIManager.IsDragBar and records the previous and
 * current content positions.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class UITouchBar : ScrollRect
{
    private float length;
    private bool hasStart;
    public Vector2 PrevPoint;
    public Vector2 CurrPoint;

    protected override void Start()
    {
        base.Start();
        // Half the height: a 200-unit-tall bar limits content to ±100.
        length = GetComponent<RectTransform>().sizeDelta.y * 0.5f;
        Debug.Log(length);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        GameUIManager.Instance.IsDragBar = true;

        Vector2 lastPoint = content.anchoredPosition;
        lastPoint = new Vector2(0, lastPoint.y);

        //处理点数据
        Vector2 tempPoint = CurrPoint;
        CurrPoint = lastPoint;
        // On the first drag event Prev equals Curr; after that Prev holds the previous event's
        // point.
        if (!hasStart)
        {
            hasStart = true;
            PrevPoint = CurrPoint;
        }
        else
        {
            PrevPoint = tempPoint;
        }

        if (lastPoint.magnitude > length)
        {
            // Clamps to the limit with the sign kept: y −150 with limit 100 becomes −100.
            lastPoint = new Vector2(0, lastPoint.normalized.y * length);
        }
        SetContentAnchoredPosition(lastPoint);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        // Cleared so the next drag starts its point history fresh.
        hasStart = false ;
        base.OnEndDrag(eventData);
        GameUIManager.Instance.IsDragBar = false;
    }
}

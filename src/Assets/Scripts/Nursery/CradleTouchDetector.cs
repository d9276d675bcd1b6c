/*
 * Forwards drag begin, move and end on this object to the cradle's bedspread handlers. A click is
 * forwarded as a tap only when no drag is in progress.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CradleTouchDetector : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler {

    public Cradle cradle;

    private bool isDragging;

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        isDragging = true;
        cradle.OnBedSpreadTouchBegin(eventData);
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        isDragging = true;
        cradle.OnBedSpreadTouch(eventData);
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        isDragging = false;
        cradle.OnBedSpreadTouchEnd(eventData);
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        // A click that arrives while isDragging is set is not treated as a tap.
        if (!isDragging)
        {
            cradle.OnBedSpreadTap();
        }
    }
}

/*
 * Forwards the begin, move and end of a UI drag on this object, unchanged, to the touch start,
 * touch and touch end handlers of the assigned ambient light selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AmbientLightKnobTouchDetector : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

    public AmbientLightSelection ambientLightSelection;

    #region IBeginDragHandler Members

    public void OnBeginDrag(PointerEventData eventData) {
        ambientLightSelection.OnTouchStart(eventData);
    }

    #endregion

    #region IDragHandler Members

    public void OnDrag(PointerEventData eventData) {
        ambientLightSelection.OnTouch(eventData);
    }

    #endregion

    #region IEndDragHandler Members

    public void OnEndDrag(PointerEventData eventData) {
        ambientLightSelection.OnTouchEnd(eventData);
    }

    #endregion
}

/*
 * Passes every click or tap on this object to the assigned door's tap handler.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class DoorTapDetector : MonoBehaviour, IPointerClickHandler {

    public Door door;
    #region IPointerClickHandler Members

    public void OnPointerClick(PointerEventData eventData) {
        door.TapOnDoor();
    }

    #endregion
}

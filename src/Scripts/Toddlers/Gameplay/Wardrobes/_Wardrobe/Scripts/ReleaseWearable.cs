/*
 * Lets a drag that starts on a character's body part pull off what is worn there. The body part
 * field picks the head, left hand, right hand or body item. If that item has an Interactable with
 * a wearable part, the character's own touch collider is turned off for half a second and the item
 * is released from wearing. The ongoing touch is then handed to the item's touch collider.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class ReleaseWearable : MonoBehaviour, IBeginDragHandler, IDragHandler {

    public Character Character;
    public CharacterBodyPart BodyPart;
    private Interactable interactable;

    #region IBeginDragHandler Members
    public void OnBeginDrag(PointerEventData eventData) {
        Interactable interactableWearable = null;

        // Each case reads only its own slot, so an empty slot leaves interactableWearable null and
        // the drag does nothing.
        switch (BodyPart) {
            case CharacterBodyPart.HEAD: {
                    if (Character.HeadInteractable != null) {
                        interactableWearable = Character.HeadInteractable.GetComponent<Interactable>();
                    }
                }
                break;
            case CharacterBodyPart.LEFTARM: {
                    if (Character.LeftHandInteractable != null) {
                        interactableWearable = Character.LeftHandInteractable.GetComponent<Interactable>();
                    }
                }
                break;
            case CharacterBodyPart.RIGHTARM: {
                    if (Character.RightHandInteractable != null) {
                        interactableWearable = Character.RightHandInteractable.GetComponent<Interactable>();
                    }
                }
                break;
            case CharacterBodyPart.BODY: {
                    if (Character.BodyInteractable != null) {
                        interactableWearable = Character.BodyInteractable.GetComponent<Interactable>();
                    }
                }
                break;
        }

        if (interactableWearable != null) {
            if (interactableWearable.InteractableWearable != null) {

                // The character's collider is switched off, and a DOTween sequence turns it back
                // on with a callback after a 0.5s interval.
                interactable.TouchCollider.enabled = false;
                DG.Tweening.Sequence seq = DOTween.Sequence();
                seq.AppendInterval(0.5f);
                seq.AppendCallback(() => {
                    interactable.TouchCollider.enabled = true;
                });

                interactableWearable.InteractableWearable.ReleaseFromWearing();
                // The release happens before the touch is transferred, so the item is already off
                // the character when it receives the drag.
                InteractableDragAndDrop.TransferTouch(eventData, interactableWearable.TouchCollider.gameObject);
            }
        }
    }

    /// <summary>
    /// This is empty, but implementing IDragHandler is what lets the EventSystem send OnBeginDrag
    /// to this object.
    /// </summary>
    public void OnDrag(PointerEventData eventData) { }
    #endregion

    #region MonoBehavior callbacks

    void Start() {
        // Caches the character's Interactable, whose touch collider is toggled during a release.
        interactable = Character.GetComponent<Interactable>();
    }
    #endregion
}

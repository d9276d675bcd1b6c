/*
 * Refills a drinkable interactable when a serving interactable is dragged over it. The hover
 * callback exits early unless this receiver is marked as a drink receiver and its own interactable
 * is drinkable and refillable. It also exits if that interactable is held in storage that cannot
 * be dragged or whose receiver is covered, or if it sits inside a covered cooler cluster. Only
 * then is the serving's drink type passed to Refill. A successful refill plays the serving's
 * transition and notifies any IServingEvents component. Drag exit does nothing, and drops are
 * never accepted.
 */
using UnityEngine;
using ZenraNia;

public class ServingReceiver : MonoBehaviour, IDragAndDropEvents {

    public Interactable interactable;

    public bool isFood;
    public bool isDrink;

    #region IDragAndDropEvents Members

    public void OnDraggingOver(Interactable otherInteractable) {
        // The receiver's own interactable hovering over itself is ignored.
        if (otherInteractable == interactable) {
            return;
        }

        if (isDrink) {
            //Interactable: is drink
            if (interactable.InteractableDrinkable == null) {
                return;
            }
            //Interactable: it's drink already served
            if (!interactable.InteractableDrinkable.CanBeRefilled()) {
                return;
            }
            //Interactable: is in the fridge
            if (interactable.InteractableStorable != null) {
                if (!interactable.InteractableStorable.CanBeDragged()) {
                    return;
                }
                if (interactable.InteractableStorable.receiverOwner != null && interactable.InteractableStorable.receiverOwner.IsCovered) {
                    return;
                }
            }
            //Interactable: is in the cooler
            if (interactable.InteractableCluster != null && interactable.InteractableCluster.ParentCluster.IsCovered && interactable.InteractableCluster.IsInCluster) {
                return;
            }

            InteractableServing interactableServing = otherInteractable.GetComponent<InteractableServing>();
            if (interactableServing != null) {
                // An empty serving, or one busy with another action, leaves the drink untouched.
                if (interactableServing.hasContent && !interactableServing.IsBusy) {
                    // Refill reports whether it succeeded, and the transition and the served event
                    // fire only in that case.
                    if (interactable.InteractableDrinkable.Refill(interactableServing.drinkType)) {
                        interactableServing.ShowServingTransition();
                        if (otherInteractable.GetComponent<IServingEvents>() != null) {
                            otherInteractable.GetComponent<IServingEvents>().OnServedContent();
                        }
                    }
                }
            }
        }
    }

    public void OnDragExit(Interactable interactable) {

    }

    /// <summary>
    /// Always returns false, so a drop on this receiver is never reported as handled.
    /// </summary>
    public bool OnDragEndedOverThis(Interactable interactable) {
        return false;
    }

    #endregion
}

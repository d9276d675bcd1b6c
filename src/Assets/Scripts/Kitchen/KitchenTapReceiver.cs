/*
 * Applies running water to items dragged under the tap. Pots are cleaned, glasses and teacups are
 * refilled with water, and jugs are refilled. Nothing happens while the tap is off.
 */
using UnityEngine;

public class KitchenTapReceiver : MonoBehaviour, IDragAndDropEvents {
    public KitchenTap KitchenTap;

    public void OnDraggingOver (Interactable otherInteractable) {
        if (!KitchenTap.IsRunningWater) {
            return;
        }

        if (otherInteractable.InteractableType == InteractableType.COOKINGPOT) {
            // Pot.CleanContent does nothing if the pot is empty.
            otherInteractable.GetComponent<Pot>().CleanContent();
        }
        else if (otherInteractable.InteractableType == InteractableType.GLASS || otherInteractable.InteractableType == InteractableType.TEACUP) {
            if (otherInteractable.InteractableDrinkable.CanBeRefilled()) {
                otherInteractable.InteractableDrinkable.Refill(DrinkTypes.WATER);
            }
        }
        else if (otherInteractable.InteractableType == InteractableType.GLASSFILLER &&
                otherInteractable.GetComponent<Jug>() != null) {
            otherInteractable.GetComponent<Jug>().Refill();
        }
    }

    public void OnDragExit (Interactable interactable) {
    }

    public bool OnDragEndedOverThis (Interactable interactable) {
        // Drops are never taken here.
        return false;
    }
}

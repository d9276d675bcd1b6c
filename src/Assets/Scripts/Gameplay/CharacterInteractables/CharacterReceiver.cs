using UnityEngine;
using DG.Tweening;

/// <summary>
/// Each receiver covers one body part of one character. The order of the checks below decides which
/// drops are accepted.
/// </summary>
public class CharacterReceiver : MonoBehaviour, IDragAndDropEvents
{
    // Public references exposed to the editor inspector
    public Character ReceiverCharacter;
    public CharacterBodyPart ReceiverBodyPart;

    /// <summary>
    /// Trigger the OnDraggingOver event of an interactable when it is dragging over an interactable with character.
    /// This will allow the interactable to react when it is dragged over the character (for example showing a surprised face).
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnDraggingOver(Interactable interactable)
    {
        // Only head receivers forward drag-over and exit events, so reactions fire over the head
        // alone.
        if (ReceiverBodyPart == CharacterBodyPart.HEAD && interactable.InteractableWithCharacter != null)
        {
            interactable.InteractableWithCharacter.OnDraggingOverCharacter(ReceiverCharacter);
        }
    }

    /// <summary>
    /// Triggers the OnDraggingExit event of an interactable when the interactable is no longer over an interactable with character.
    /// This will allow the interactable to react after the interactable has left (for example, putting back the character face to normal if needed).
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnDragExit(Interactable interactable)
    {
        if (ReceiverBodyPart == CharacterBodyPart.HEAD && interactable.InteractableWithCharacter != null)
        {
            interactable.InteractableWithCharacter.OnDraggingExitCharacter(ReceiverCharacter);
        }
    }

    /// <summary>
    /// When an interactable is released over this character, evaluate if the interactable can be anchored to the character or if it's just a normal interactable and returns.
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    /// <returns><c>true</c>, if ended over this was oned, <c>false</c> otherwise.</returns>
    public bool OnDragEndedOverThis(Interactable interactable)
    {
        // A character that can't catch still accepts head wearables and non-wearables. Those
        // continue through the checks below.
        if (!ReceiverCharacter.CanCatchInteractables && interactable.InteractableWearable != null && !interactable.InteractableWearable.IsWearableOnHead)
        {
            return false;
        }
        
        if (interactable.GetBusy())
        {
            return false;
        }

        // Drops are refused while the item's view is still tweening.
        if (DOTween.IsTweening(interactable.View.transform))
        {
            return false;
        }

        // Cats accept drops only on the head.
        if (ReceiverCharacter.CharacterType == CharacterType.Cat && ReceiverBodyPart != CharacterBodyPart.HEAD)
        {
            return false;
        }

        if (ReceiverCharacter.isWearingGuitar && interactable.InteractableWearable != null && !interactable.InteractableWearable.IsWearableOnHead)
        {
            return false;
        }

        // On the head, the item's own handler decides the result. The wearable rules below are
        // then skipped, even for wearables.
        if (interactable.InteractableWithCharacter != null && ReceiverBodyPart == CharacterBodyPart.HEAD)
        {
            return interactable.InteractableWithCharacter.OnReleasedOnCharacter(ReceiverCharacter);
        }

        if (interactable.InteractableWearable != null)
        {
            if (ReceiverBodyPart == CharacterBodyPart.HEAD && interactable.InteractableWearable.IsWearableOnHead)
            {
                ReceiverCharacter.OnDragInteractable(interactable, ReceiverBodyPart);
                return true;
            }

            if (ReceiverBodyPart == CharacterBodyPart.LEFTARM || ReceiverBodyPart == CharacterBodyPart.RIGHTARM)
            {
                if (interactable.InteractableWearable.IsWearableOnHand)
                {
                    // Babies take hand items only when babyCanCatchIt is set.
                    if (ReceiverCharacter.CharacterType == CharacterType.Baby && !interactable.InteractableWearable.babyCanCatchIt)
                    {
                        return false;
                    }

                    ReceiverCharacter.OnDragInteractable(interactable, ReceiverBodyPart);
                    return true;
                }
            }

            if (ReceiverBodyPart == CharacterBodyPart.BODY && interactable.InteractableWearable.IsWearableOnBody)
            {
                if (ReceiverCharacter.CharacterType == CharacterType.Baby && !interactable.InteractableWearable.babyCanCatchIt)
                {
                    return false;
                }

                // Body items marked babyCanCatchIt are baby-only, so every other character refuses
                // them.
                if (interactable.InteractableWearable.babyCanCatchIt && ReceiverCharacter.CharacterType != CharacterType.Baby)
                {
                    return false;
                }

                ReceiverCharacter.OnDragInteractable(interactable, ReceiverBodyPart);
                return true;
            }

            return false;
        }

        // Items that are not wearables are always refused unless a head handler accepted them
        // above.
        return false;
    }
}

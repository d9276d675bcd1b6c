/*
 * Drop target for the character dock: when a dragged interactable carrying a character is released
 * here while the dock slider is open, the character goes into the dock and a sound plays on the
 * SFX channel. Returning true accepts the drop, and all other drops return false.
 */
using ZenraNia;
using UnityEngine;

public class CharacterSelectionDetector : MonoBehaviour, IDragAndDropEvents
{
    public CharacterSelectionDock dock;

    public CharacterSelectionButton button;

    public int positionDelta;

    void IDragAndDropEvents.OnDraggingOver(Interactable interactable)
    {
    }

    void IDragAndDropEvents.OnDragExit(Interactable interactable)
    {
    }

    bool IDragAndDropEvents.OnDragEndedOverThis(Interactable interactable)
    {
        if (interactable.InteractableCharacter != null && this.dock.slider.dockOpened)
        {
            if (this.button != null)
            {
                // The slot is the button's position plus positionDelta, and without a button the
                // slot is 0.
                this.dock.AddCharacterToDock(interactable.InteractableCharacter, this.button.positionInDock + this.positionDelta);
            }
            else
            {
                this.dock.AddCharacterToDock(interactable.InteractableCharacter, 0);
            }

            GameManager.instance.soundKit.PlayClip(SceneSound.instance.CloseWindow, SoundKitChannel.SFX_CHANNEL);

            return true;
        }

        return false;
    }
}

/*
 * Makes wearing the guitar take both hands. When a character puts it on, anything in its left or
 * right hand is released from wearing, the character is flagged as wearing a guitar, and a chord
 * plays. Taking it off clears the flag.
 */
using UnityEngine;
using ZenraNia;

public class Guitar : MonoBehaviour, IWearableEvents {

    InteractableWearable interactableWearable;

    #region IWearableEvents Members

    public void OnWearing() {
        // Nothing happens unless a wearer is set.
        if (interactableWearable.characterWhoWearsThis != null) {
            if (interactableWearable.characterWhoWearsThis.LeftHandInteractable != null) {
                interactableWearable.characterWhoWearsThis.LeftHandInteractable.ReleaseFromWearing();
            }
            if (interactableWearable.characterWhoWearsThis.RightHandInteractable != null) {
                interactableWearable.characterWhoWearsThis.RightHandInteractable.ReleaseFromWearing();
            }
            interactableWearable.characterWhoWearsThis.isWearingGuitar = true;
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.GuitarChord, SoundKitChannel.SFX_CHANNEL);
        }
    }

    public void OnReleaseFromWearing() {
        if (interactableWearable.characterWhoWearsThis != null) {
            interactableWearable.characterWhoWearsThis.isWearingGuitar = false;
        }
    }

    #endregion

    #region MonoBehavior callbacks

    void Start() {
        // Caches the wearable part that both event handlers read to find the wearer.
        interactableWearable = GetComponent<InteractableWearable>();
    }

    #endregion
}

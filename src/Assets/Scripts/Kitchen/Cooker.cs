/*
 * Reacts to items placed in the oven's storage. A cooking pot with content lights the oven and
 * shuts the door. After two seconds it sounds the finished alarm if the door is still closed.
 * Removing the item turns the light off and cancels the pending alarm.
 */
using System.Collections;
using UnityEngine;
using ZenraNia;

public class Cooker : MonoBehaviour, IReceiverStorableEvents {
    public GameObject OvenLight;
    public Door OvenDoor;
    public ReceiverStorable ReceiverStorable;

    IEnumerator delayedOvenActivation;

    public void OnStoredInteractable (Interactable interactable) {
        // Empty serving items are ignored, leaving the light and alarm as they were.
        if (interactable.InteractableServing != null && !interactable.InteractableServing.hasContent) {
            return;
        }

        if (interactable.InteractableType == InteractableType.COOKINGPOT) {
            OvenLight.SetActive(true);
            OvenDoor.ForceCloseDoor();

            // The reference is kept so OnReleasedInteractable can stop this coroutine.
            delayedOvenActivation = ActivateOvenAlarm();
            StartCoroutine(delayedOvenActivation);
        }
        else {
            OvenLight.SetActive(false);
        }
    }

    public void OnReleasedInteractable (Interactable interactable) {
        OvenLight.SetActive(false);

        if (delayedOvenActivation != null) {
            StopCoroutine(delayedOvenActivation);
        }
    }

    IEnumerator ActivateOvenAlarm () {
        yield return new WaitForSeconds(2);

        // If the door was opened during the wait, no alarm plays and the light stays on until
        // release.
        if (!OvenDoor.GetIfDoorOpen()) {
            Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.OnOvenFinished, SoundKitChannel.SFX_CHANNEL);
            OvenLight.SetActive(false);
        }
    }

    void Start () {
        OvenLight.SetActive(false);
        ReceiverStorable.SetEventsReceiver(this);
    }
}

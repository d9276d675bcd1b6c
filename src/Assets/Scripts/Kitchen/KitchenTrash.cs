/*
 * Acts as a bin: dropping an item that has InteractableDisposable plays a smoke sound, shows smoke
 * above the bin and disposes the item. Items without it are refused.
 */
using UnityEngine;
using ZenraNia;

public class KitchenTrash : MonoBehaviour, IDragAndDropEvents {
    /// <summary>
    /// Pixel offset added to the bin's screen y for the smoke; 100 puts it 100 pixels above the
    /// bin's projected position.
    /// </summary>
    public int ParticlesPosition = 100;

    public void OnDraggingOver (Interactable interactable) {
        if (interactable.InteractableDisposable != null) {
        }
    }

    public void OnDragExit (Interactable interactable) {
        if (interactable.InteractableDisposable != null) {
        }
    }

    public bool OnDragEndedOverThis (Interactable interactable) {
        if (interactable.InteractableDisposable != null) {
            Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.OnSmoke, SoundKitChannel.SFX_CHANNEL);

            var particlesPosition = Camera.main.WorldToScreenPoint(transform.position);
            particlesPosition.y += ParticlesPosition;
            Singleton<EffectsController>.instance.ShowSmokeParticles(particlesPosition);

            interactable.InteractableDisposable.Dispose();

            // Reports the drop as handled.
            return true;
        }

        return false;
    }
}

using ZenraNia;
using UnityEngine;

/// <summary>
/// This represents the hand cart in which the harvested veggies would be dropped in.
/// If the drag and drop mechanism is successful for a veggie, it will
/// dispose that object and play a smoke effect.
/// </summary>
public class BackyardHandcart : MonoBehaviour, IDragAndDropEvents
{
    /// <summary>
    /// Offset in screen pixels, added to the cart's screen Y before the smoke is shown.
    /// </summary>
    public int ParticlesPosition = 50;              // Number of points above to display the particles on the hand cart.

    public void OnDraggingOver(Interactable interactable)
    {
    }

    public void OnDragExit(Interactable interactable)
    {
    }

    /// <summary>
    /// This method is called when an interactable has been dropped into this as a hand cart. This will
    /// deny any other interactables not defined as disposable veggies. This will also dispose the veggie,
    /// displaying relevant animations.
    /// </summary>
    /// <returns><c>true</c>, if drag and ended over was successful, <c>false</c> otherwise.</returns>
    /// <param name="interactable">Interactable.</param>
    public bool OnDragEndedOverThis(Interactable interactable)
    {
        // Check whether the dropped in interactable is really a veggie.

        if (interactable.InteractableDisposable != null && interactable.InteractableType == InteractableType.BACKYARD_VEGGIES)
        {
            // Play a sweet smoke sound.
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnSmoke, SoundKitChannel.SFX_CHANNEL);

            // The smoke is placed in screen space, so the cart's world position is converted to
            // pixels first.
            Vector3 particlePosition = Camera.main.WorldToScreenPoint(this.transform.position);
            // Example: a cart at screen Y 300 with the default of 50 puts the smoke at Y 350.
            particlePosition.y += ParticlesPosition;

            // Play some sweet smoke effects.
            EffectsController.instance.ShowSmokeParticles(particlePosition);

            // Dispose the veggie.
            interactable.InteractableDisposable.Dispose();

            return true;
        }

        // Other interactable types, and veggies with no disposable, are refused and left as they
        // are.
        return false;
    }
}

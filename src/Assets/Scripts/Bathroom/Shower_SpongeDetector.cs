using UnityEngine;

/// <summary>
/// Shows sponge foam only while a sponge is dragged over this collider.
/// </summary>
public class Shower_SpongeDetector : MonoBehaviour, IDragAndDropEvents
{
    public Shower shower;
    // Reference to the shower

    /// <summary>
    /// Called when any interactable is dragged over the collider component of this GameObject.
    /// Shows the bubble particles representing the foam of the soap.
    /// </summary>
    /// <param name="interactable">The dragged over interactable.</param>
    public void OnDraggingOver(Interactable interactable)
    {
        // Foam needs the character inside and the shower open; otherwise scrubbing shows nothing.
        if (shower.isCharacterInside && shower.isShowerOpen && interactable.GetComponent<BathSponge>() != null)
        {
            interactable.GetComponent<BathSponge>().ShowSpongeParticles();
        }
    }

    /// <summary>
    /// Called when any interactable is no longer over the collider component of this GameObject.
    /// Hides the bubble particles representing the foam of the soap.
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnDragExit(Interactable interactable)
    {
        // Hiding does not check the shower state, so foam is always cleared when the sponge
        // leaves.
        if (interactable.GetComponent<BathSponge>() != null)
        {
            interactable.GetComponent<BathSponge>().HideSpongeParticles();
        }
    }

    /// See the interface definition to find out more.
    /// Not used.
    public bool OnDragEndedOverThis(Interactable interactable)
    {
        return false;
    }
}

using ZenraNia;
using UnityEngine;

/// <summary>
/// Accepts paper rolls to refill the linked dispenser.
/// </summary>
public class ToiletPaperDispenserReceiver : MonoBehaviour, IDragAndDropEvents
{
    /// <summary>
    /// Must be assigned, because it is read on every drop.
    /// </summary>
    public ToiletPaperDispenser ToiletPaperDispenser;                   // Reference to the main toilet paper dispenser object.

    /// <summary>
    /// Does nothing.
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnDraggingOver(Interactable interactable)
    {      
    }

    /// <summary>
    /// Does nothing.
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnDragExit(Interactable interactable)
    {
    }

    /// <summary>
    ///  This method does all the business of handling the drag and drop mechanism.
    ///  Checks if we really dropped a paper roll into a dispenser that is not full. Disposes the toilet
    ///  paper roll when done.
    /// </summary>
    /// <returns><c>true</c>, if drag and ended over this was handled, <c>false</c> otherwise.</returns>
    /// <param name="interactable">Interactable.</param>
    public bool OnDragEndedOverThis(Interactable interactable)
    {
        // Check whether the interactable drops into this instance or not.

        if (interactable.InteractableType == InteractableType.PAPER_ROLL && ToiletPaperDispenser.RemainingPapers < 5)
        {
            // If the toilet paper has been dropped, we will dispose it.
            interactable.InteractableDisposable.Dispose();

            // We will then refill the dispenser.
            ToiletPaperDispenser.RefillPaper();

            // Play some sweet particles.
            EffectsController.instance.ShowTapParticles(Camera.main.WorldToScreenPoint(this.transform.position));

            // The roll is used up only when the dispenser had fewer than 5 papers.
            return true;
        }

        // A roll dropped on a full dispenser, or any other item, is refused.
        return false;
    }

}

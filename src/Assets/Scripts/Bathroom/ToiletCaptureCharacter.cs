using UnityEngine;

/// <summary>
/// Forwards capture events to Toilet. Hovering opens the seat, leaving closes it, a drop notifies
/// the toilet and a release flushes.
/// </summary>
public class ToiletCaptureCharacter : MonoBehaviour, ICaptureCharacterEvents
{
    public Toilet Toilet;

    // Interface method implementation

    /// <summary>
    /// See the interface definition to find out more.
    /// Not used.
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnTouchDetectorTap(Interactable interactable)
    {
    }


    /// <summary>
    /// Called when a character has been captured while another character is already inside.
    /// This will not play any animations or sounds. 
    /// </summary>
    /// <returns><c>false</c></returns>
    /// <param name="interactable">Interactable.</param>
    public bool OnOtherInteractableCaptured(Interactable interactable)
    {
        // Returns false for every other interactable, so none is taken while a character is
        // inside.
        return false;
    }

    /// <summary>
    /// This method handles the drag & drop system when an interactable is dragged without another
    /// interactable inside. Nothing happens in here.
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnDragWithoutCapturedCharacter(Interactable interactable)
    {
    }

    /// <summary>
    /// This method will be called when a new character has been dropped within this toilet. This method notifies
    /// the toilet that a character is inside.
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnCharacterCaptured(Interactable interactable)
    {
        Toilet.OnCharacterInside(interactable);
    }

    /// <summary>
    /// This method will be called when a character is released from this toilet. This will cause the toilet to
    /// flush.
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnCharacterReleased(Interactable interactable)
    {
        Toilet.OnCharacterReleased();
    }

    /// <summary>
    /// This method will be called when an interactable is over this toilet, this will start an opening animation
    /// in the toilet seat and represents the indication that the toilet has been activated.
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnDragCharacterOver(Interactable interactable)
    {
        // Pairs with OnDragCharacterExit: the seat opens on hover and closes again if the drag
        // leaves without a drop.
        Toilet.OpenToiletTop();
    }

    /// <summary>
    /// This method will be called when an interactable is no longer over this toilet, this will start a closing animation
    /// in the toilet seat and represents the indication that the toilet has been not activated.
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnDragCharacterExit(Interactable interactable)
    {
        Toilet.CloseToiletTop();
    }
}

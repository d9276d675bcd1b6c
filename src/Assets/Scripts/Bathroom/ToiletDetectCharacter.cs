using ZenraNia;
using UnityEngine;

/// <summary>
/// Component to detect when the item when has been droped onto the toilet seat or released.
/// </summary>
public class ToiletDetectCharacter : MonoBehaviour, IDragAndDropEvents
{
    // Interface method


    /// <summary>
    /// Not implemented
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnDraggingOver(Interactable interactable)
    {
    }

    /// <summary>
    /// Not implemented
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnDragExit(Interactable interactable)
    {
    }

    /// <summary>
    /// Not Implemented.
    /// </summary>
    /// <returns><c>false</c></returns>
    /// <param name="interactable">Interactable.</param>
    public bool OnDragEndedOverThis(Interactable interactable)
    {
        // Returning false means this component never accepts a drop.
        return false;
    }
}

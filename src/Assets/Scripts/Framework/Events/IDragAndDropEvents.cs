/// <summary>
/// Drop-target callbacks, where OnDragEndedOverThis returns whether the drop was accepted.
/// </summary>
public interface IDragAndDropEvents
{
    void OnDraggingOver(Interactable interactable);

    void OnDragExit(Interactable interactable);

    bool OnDragEndedOverThis(Interactable interactable);
}

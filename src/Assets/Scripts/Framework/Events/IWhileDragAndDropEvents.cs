/// <summary>
/// Per-interactable drag callbacks, where OnDrop is told whether the item was captured.
/// </summary>
public interface IWhileDragAndDropEvents
{
    void OnDrag();

    void OnDrop(bool isCaptured);
}

/// <summary>
/// Callbacks when an interactable is collected into or released from a cluster.
/// </summary>
public interface IClusterEvents
{
    void OnInteractableCollected(Interactable interactable);

    void OnInteractableReleased(Interactable interactable);
}

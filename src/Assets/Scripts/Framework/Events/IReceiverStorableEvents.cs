/// <summary>
/// Callbacks when an interactable is stored in or released from a receiver.
/// </summary>
public interface IReceiverStorableEvents
{
    void OnStoredInteractable(Interactable interactable);

    void OnReleasedInteractable(Interactable interactable);
}

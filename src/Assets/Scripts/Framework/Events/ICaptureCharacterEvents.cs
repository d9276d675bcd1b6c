/// <summary>
/// Callbacks for capturing, releasing, tapping and dragging characters over an interactable, where
/// OnOtherInteractableCaptured returns a bool result to the caller.
/// </summary>
public interface ICaptureCharacterEvents
{
    void OnCharacterCaptured(Interactable interactable);

    void OnCharacterReleased(Interactable interactable);

    void OnTouchDetectorTap(Interactable interactable);

    bool OnOtherInteractableCaptured(Interactable interactable);

    void OnDragWithoutCapturedCharacter(Interactable interactable);

    void OnDragCharacterOver(Interactable interactable);

    void OnDragCharacterExit(Interactable interactable);
}

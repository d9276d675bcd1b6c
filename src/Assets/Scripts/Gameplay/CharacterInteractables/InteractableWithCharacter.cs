using UnityEngine;

public abstract class InteractableWithCharacter : MonoBehaviour
{
    /// <summary>
    /// Is included here since the BaseInteractable can't be subscribed to Events, just cast to this type
    /// in order to expose this methods:
    /// </summary>
    /// <value><c>true</c> if released on character; otherwise, <c>false</c>.</value>
    public abstract void OnDraggingOverCharacter(Character character);
    public abstract void OnDraggingExitCharacter(Character character);

    /// <summary>
    /// The default returns false, which CharacterReceiver passes on as a refused drop.
    /// </summary>
    public virtual bool OnReleasedOnCharacter(Character character) { return false; }
}

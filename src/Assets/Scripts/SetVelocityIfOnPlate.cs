/*
 * On drop, sets the rigidbody's velocity to zero when gravity is off, so an item without gravity
 * stops where it is released.
 */
using UnityEngine;

public class SetVelocityIfOnPlate : MonoBehaviour, IWhileDragAndDropEvents
{
    private Interactable interactable;

    private void Start()
    {
        interactable = GetComponent<Interactable>();
    }

    public void OnDrag()
    {
    }

    public void OnDrop(bool isCaptured)
    {
        if (!interactable.Rigidbody.useGravity)
        {
            interactable.Rigidbody.velocity = Vector3.zero;
        }
    }
}

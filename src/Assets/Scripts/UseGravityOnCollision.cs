/*
 * Starts an interactable with gravity and its surface and between-interactables colliders off. The
 * first drag turns both colliders on and sets gravityActivated. A collision with another
 * Interactable turns gravity on, but only if neither a drag nor an earlier such collision has
 * already set that flag.
 */
using UnityEngine;

public class UseGravityOnCollision : MonoBehaviour, IWhileDragAndDropEvents
{
    private Interactable interactable;

    private bool gravityActivated;

    private void Start()
    {
        interactable = GetComponent<Interactable>();

        interactable.Rigidbody.useGravity = false;

        interactable.SurfaceCollider.enabled = false;
        interactable.BetweenInteractablesCollider.enabled = false;
    }

    public void OnDrag()
    {
        gravityActivated = true;

        interactable.SurfaceCollider.enabled = true;
        interactable.BetweenInteractablesCollider.enabled = true;
    }

    public void OnDrop(bool isCaptured)
    {
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (!gravityActivated && collision.collider.GetComponent<Interactable>() != null)
        {
            gravityActivated = true;

            interactable.Rigidbody.useGravity = true;
        }
    }
}

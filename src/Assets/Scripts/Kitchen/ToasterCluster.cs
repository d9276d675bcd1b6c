/*
 * When an item leaves the toaster's cluster, its parent cluster link is cleared and the toaster is
 * told a toast was removed; collecting does nothing.
 */
using UnityEngine;
using ZenraNia;
using DG.Tweening;

public class ToasterCluster : MonoBehaviour, IClusterEvents
{
    public Toaster toaster;

    public void OnInteractableCollected(Interactable otherInteractable)
    {

    }

    public void OnInteractableReleased(Interactable otherInteractable)
    {
        otherInteractable.InteractableCluster.ParentCluster = null;
        toaster.OnToastWasRemoved();
    }
}

/*
 * Collects laundry clothes dropped on it into its cluster and grows its content view with the
 * number of items held.
 */
using UnityEngine;
using ZenraNia;
using DG.Tweening;

public class LaundryFlasket : MonoBehaviour, IDragAndDropEvents, IClusterEvents {

    public ReceiverCluster ReceiverCluster;
    public Transform FlasketContent;

    /// <summary>
    /// The number of items held, raised on collect and lowered on release.
    /// </summary>
    private int numClothes;

    #region IDragAndDropEvents Members

    public void OnDraggingOver(Interactable interactable) {
    }

    public void OnDragExit(Interactable interactable) {
    }

    /// <summary>
    /// Only laundry clothes are collected, and only they return true.
    /// </summary>
    public bool OnDragEndedOverThis(Interactable interactable) {
        if (interactable.InteractableType == InteractableType.LAUNDRY_CLOTHES) {
            interactable.InteractableCluster.ParentCluster = ReceiverCluster;
            ReceiverCluster.CollectInteractableCluster(interactable.InteractableCluster);
            return true;
        }
        return false;
    }

    #endregion

    #region IClusterEvents Members

    public void OnInteractableCollected(Interactable interactable) {
        numClothes++;
        // The Y scale is 0.25 plus 0.25 per item: one item gives 0.5 and three give 1.0. Release
        // shrinks it by the same rule.
        FlasketContent.DOScale(new Vector3(1, 0.25f + 0.25f * numClothes, 1), 0.2f);
    }

    public void OnInteractableReleased(Interactable interactable) {
        numClothes--;
        FlasketContent.DOScale(new Vector3(1, 0.25f + 0.25f * numClothes, 1), 0.2f);
    }

    #endregion
}

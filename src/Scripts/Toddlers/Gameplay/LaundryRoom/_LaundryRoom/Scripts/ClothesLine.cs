/*
 * Hangs laundry on a line and shows the matching garment view while the item hangs there. Dropping
 * a laundry-clothes interactable first sets its cluster parent to the line's cluster. It then
 * points that cluster's first-member position at the garment's view slot and asks the cluster to
 * collect the item. On collect, the matching view is shown. On release, the view is hidden and the
 * item's parent cluster is handed back to the flasket cluster. Every frame, the three views sway
 * about X out of step with one another.
 */
using UnityEngine;
using ZenraNia;
using DG.Tweening;

public class ClothesLine : MonoBehaviour, IDragAndDropEvents, IClusterEvents {

    public ReceiverCluster ReceiverCluster;
    /// <summary>
    /// The cluster that an item's parent is reset to when it leaves the line.
    /// </summary>
    public ReceiverCluster FlasketCluster;

    public Transform DressView;
    public Transform SocksView;
    public Transform TshirtView;

    #region IDragAndDropEvents Members

    public void OnDraggingOver(Interactable interactable) {
    }

    public void OnDragExit(Interactable interactable) {
    }

    /// <summary>
    /// Accepts only laundry clothes and returns true for them.
    /// </summary>
    public bool OnDragEndedOverThis(Interactable interactable) {
        if (interactable.InteractableType == InteractableType.LAUNDRY_CLOTHES) {
            interactable.InteractableCluster.ParentCluster = ReceiverCluster;
            // The garment type picks which view's local position becomes the cluster's
            // first-member position, so each type lands in its own slot. A type outside these
            // three cases keeps the previous position.
            switch (interactable.GetComponent<LaundryClothes>().Type) {
                case LaundryClothesType.DRESS: {
                        ReceiverCluster.FirstMemberLocalPosition = DressView.localPosition;
                    }
                    break;
                case LaundryClothesType.SOCKS: {
                        ReceiverCluster.FirstMemberLocalPosition = SocksView.localPosition;
                    }
                    break;
                case LaundryClothesType.TSHIRT: {
                        ReceiverCluster.FirstMemberLocalPosition = TshirtView.localPosition;
                    }
                    break;
            }
            ReceiverCluster.CollectInteractableCluster(interactable.InteractableCluster);
            return true;
        }
        return false;
    }

    #endregion

    #region IClusterEvents Members

    /// <summary>
    /// Shows the view for the collected garment's type.
    /// </summary>
    public void OnInteractableCollected(Interactable interactable) {
        switch (interactable.GetComponent<LaundryClothes>().Type) {
            case LaundryClothesType.DRESS: {
                    DressView.gameObject.SetActive(true);
                }
                break;
            case LaundryClothesType.SOCKS: {
                    SocksView.gameObject.SetActive(true);
                }
                break;
            case LaundryClothesType.TSHIRT: {
                    TshirtView.gameObject.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Hides the released garment's view, then hands the item's parent cluster back to the flasket.
    /// </summary>
    public void OnInteractableReleased(Interactable interactable) {
        switch (interactable.GetComponent<LaundryClothes>().Type) {
            case LaundryClothesType.DRESS: {
                    DressView.gameObject.SetActive(false);
                }
                break;
            case LaundryClothesType.SOCKS: {
                    SocksView.gameObject.SetActive(false);
                }
                break;
            case LaundryClothesType.TSHIRT: {
                    TshirtView.gameObject.SetActive(false);
                }
                break;
        }
        interactable.InteractableCluster.ParentCluster = FlasketCluster;
    }

    #endregion

    #region MonoBehavior callbacks

    void Start() {
        DressView.gameObject.SetActive(false);
        SocksView.gameObject.SetActive(false);
        TshirtView.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each view swings up to 10 degrees either way about X, with a period of about 3.14s. The
    /// phases 1, 2 and 3 keep them out of step. The dress and T-shirt also lean -10 and +10 degrees
    /// about Z.
    /// </summary>
    void Update() {
        DressView.rotation = Quaternion.Euler(10 * Mathf.Sin(1 + Time.time * 2), 0, -10);
        SocksView.rotation = Quaternion.Euler(10 * Mathf.Sin(2 + Time.time * 2), 0, 0);
        TshirtView.rotation = Quaternion.Euler(10 * Mathf.Sin(3 + Time.time * 2), 0, 10);
    }

    #endregion
}

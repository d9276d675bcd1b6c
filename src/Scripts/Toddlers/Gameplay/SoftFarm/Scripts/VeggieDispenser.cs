/*
 * Shows one of four veggie views in the dispenser and points the drag handler at the cluster for
 * that veggie. ShowView hides every view, enables the touch detector, resets each view's parent
 * scale to one, and re-enables the drag handler's touch object. It then shows the chosen view,
 * popping from zero to full size after the given delay. The drag handler also calls HideAll when a
 * veggie is pulled out.
 */
using UnityEngine;
using DG.Tweening;

public class VeggieDispenser : MonoBehaviour {

    public ReceiverCluster BeetCluster;
    public ReceiverCluster CarrotCluster;
    public ReceiverCluster LettuceCluster;
    public ReceiverCluster TurnipCluster;

    public GameObject BeetView;
    public GameObject CarrotView;
    public GameObject LettuceView;
    public GameObject TurnipView;

    public DragAndDropFromVeggieDispenser DragAndDropFromVeggieDispenser;

    public BoxCollider2D TouchDetector;

    public void HideAll() {
        BeetView.SetActive(false);
        CarrotView.SetActive(false);
        LettuceView.SetActive(false);
        TurnipView.SetActive(false);
    }

    /// <summary>
    /// Delay is in seconds before the 0.2s OutBack pop. A seed type outside the four cases leaves
    /// every view hidden, while the detector is still enabled and the handler keeps its previous
    /// cluster.
    /// </summary>
    public void ShowView(SeedType seedType, float Delay) {
        HideAll();

        TouchDetector.enabled = true;

        BeetView.transform.parent.localScale = Vector3.one;
        CarrotView.transform.parent.localScale = Vector3.one;
        LettuceView.transform.parent.localScale = Vector3.one;
        TurnipView.transform.parent.localScale = Vector3.one;

        DragAndDropFromVeggieDispenser.EnableTouchCollider();

        switch (seedType) {
            case SeedType.BEET: {
                    BeetView.SetActive(true);
                    // Assigning the cluster here decides which veggie the next pull releases.
                    DragAndDropFromVeggieDispenser.Cluster = BeetCluster;
                    // The scale is set to zero first so the pop starts from nothing even if the
                    // view was shown before.
                    BeetView.transform.localScale = Vector3.zero;
                    BeetView.transform.DOScale(Vector3.one, 0.2f).SetDelay(Delay).SetEase(Ease.OutBack);
                }
                break;
            case SeedType.CARROT: {
                    CarrotView.SetActive(true);
                    DragAndDropFromVeggieDispenser.Cluster = CarrotCluster;
                    CarrotView.transform.localScale = Vector3.zero;
                    CarrotView.transform.DOScale(Vector3.one, 0.2f).SetDelay(Delay).SetEase(Ease.OutBack);
                }
                break;
            case SeedType.LETTUCE: {
                    LettuceView.SetActive(true);
                    DragAndDropFromVeggieDispenser.Cluster = LettuceCluster;
                    LettuceView.transform.localScale = Vector3.zero;
                    LettuceView.transform.DOScale(Vector3.one, 0.2f).SetDelay(Delay).SetEase(Ease.OutBack);
                }
                break;
            case SeedType.TURNIP: {
                    TurnipView.SetActive(true);
                    DragAndDropFromVeggieDispenser.Cluster = TurnipCluster;
                    TurnipView.transform.localScale = Vector3.zero;
                    TurnipView.transform.DOScale(Vector3.one, 0.2f).SetDelay(Delay).SetEase(Ease.OutBack);
                }
                break;
        }
    }

    #region MonoBehavior callbacks

    /// <summary>
    /// Starts with no view shown and the touch detector off until the first ShowView.
    /// </summary>
    void Start() {
        HideAll();
        TouchDetector.enabled = false;
    }

    #endregion
}

/*
 * Lets a vertical drag stretch the dispenser content and pull out a veggie once the stretch passes
 * a threshold. A drag is refused if the cluster's owner door exists and is closed. Otherwise the
 * start Y is stored, the content stretches in Y as the finger moves, and a stretch sound starts
 * once per drag. Passing the release scale releases the veggie from the cluster, shows smoke,
 * hides all veggie views and deactivates the touch object until VeggieDispenser re-enables it.
 * Ending the drag springs the content back to scale 1.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using ZenraNia;

public class DragAndDropFromVeggieDispenser : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    public ReceiverCluster Cluster;
    public VeggieDispenser VeggieDispenser;
    public Transform VeggieDispenserContent;

    private BoxCollider2D touchCollider;

    private Tweener scaleTweener;

    private float startTouchPosY;
    private float ScaleToRelease;

    private bool isStretching;

    private AudioSource stretchSoundSource;

    #region MonoBehavior callbacks

    void Start() {
        ScaleToRelease = 2f;
        touchCollider = GetComponent<BoxCollider2D>();
    }
    #endregion

    #region IBeginDragHandler Members

    public void OnBeginDrag(PointerEventData eventData) {

        if (Cluster.OwnerDoor != null) {
            if (!Cluster.OwnerDoor.GetIfDoorOpen()) {
                // Clearing pointerDrag cancels the drag, so this touch gets no OnDrag or
                // OnEndDrag.
                eventData.pointerDrag = null;
                return;
            }
        }

        startTouchPosY = eventData.position.y;

        if (scaleTweener != null) {
            scaleTweener.Kill();
        }

        isStretching = false;
    }

    #endregion

    #region IDragHandler Members

    public void OnDrag(PointerEventData eventData) {

        // Each pixel moved upward adds 0.007 to the scale. More than about 143 pixels up exceeds
        // ScaleToRelease (2) and releases the veggie.
        float scaleValue = 1 + (eventData.position.y - startTouchPosY) * 0.007f;

        if (scaleValue > ScaleToRelease) {
            touchCollider.gameObject.SetActive(false);
            Cluster.ReleaseInteractableCluster(eventData);
            EffectsController.instance.ShowSmokeParticles(eventData.position);
            VeggieDispenser.HideAll();
            if (stretchSoundSource != null) {
                stretchSoundSource.Stop();
            }
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.GenericButton, SoundKitChannel.SFX_CHANNEL);
        }
        else {
            // Dragging down shrinks the content but never below 0.8, which is reached about 29
            // pixels down.
            if (scaleValue < 0.8f) {
                scaleValue = 0.8f;
            }
            VeggieDispenserContent.localScale = new Vector3(1, scaleValue, 1);
            // The stretch sound starts only on the first stretching move of a drag, and the source
            // is kept so a release can stop it.
            if (!isStretching) {
                isStretching = true;
                stretchSoundSource = GameManager.instance.soundKit.PlayClip(SceneSound.instance.Stretch, SoundKitChannel.SFX_CHANNEL);
            }
        }
    }
    #endregion

    #region IEndDragHandler Members

    public void OnEndDrag(PointerEventData eventData) {
        // Springs back with an elastic ease. The handle is kept so the next drag can kill it.
        scaleTweener = VeggieDispenserContent.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic);
        isStretching = false;
    }

    #endregion

    /// <summary>
    /// Reactivates the touch object that a release switched off.
    /// </summary>
    public void EnableTouchCollider() {
        touchCollider.gameObject.SetActive(true);
    }
}

/*
 * Animates a bin lid and disposes of items dropped on the bin. Hovering with an interactable that
 * has a disposable part opens the lid, and leaving closes it. A drop plays a smoke sound and
 * particles, disposes of the item and closes the lid. The isGarbageBinOpen guard means repeated
 * hover calls start no new tweens. Opening and closing each kill the other's running tweens, so
 * the lid can reverse mid-motion.
 */
using UnityEngine;
using DG.Tweening;
using ZenraNia;

public class Bin : MonoBehaviour, IDragAndDropEvents {

    public Transform BinTopView;

    public Vector3 BinTopRotationOpen;
    public Vector3 BinTopRotationClosed;

    public Vector3 BinTopPositionOpen;
    public Vector3 BinTopPositionClosed;

    private bool isGarbageBinOpen;

    private Tweener moveTweener, rotateTweener;

    /// <summary>
    /// Offset in screen pixels added to the bin's screen Y to place the smoke particles.
    /// </summary>
    public int ParticlesPosition = 100;

    #region IDragAndDropEvents Members

    public void OnDraggingOver(Interactable interactable) {
        if (interactable.InteractableDisposable != null) {
            OpenBin();
        }
    }

    public void OnDragExit(Interactable interactable) {
        if (interactable.InteractableDisposable != null) {
            CloseBin();
        }
    }

    /// <summary>
    /// Returns true only when the item was disposable, which tells the caller the drop was handled
    /// here.
    /// </summary>
    public bool OnDragEndedOverThis(Interactable interactable) {
        if (interactable.InteractableDisposable != null) {
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnSmoke, SoundKitChannel.SFX_CHANNEL);
            // The bin's position is converted to screen space. For example, a screen Y of 300
            // becomes 400 with the default offset.
            Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
            pos.y += ParticlesPosition;
            EffectsController.instance.ShowSmokeParticles(pos);
            interactable.InteractableDisposable.Dispose();
            CloseBin();
            return true;
        }
        return false;
    }

    #endregion

    /// <summary>
    /// Opens over 0.4s with OutExpo and does nothing if the lid is already open.
    /// </summary>
    private void OpenBin() {
        if (!isGarbageBinOpen) {
            isGarbageBinOpen = true;

            if (moveTweener != null) {
                moveTweener.Kill();
            }
            if (rotateTweener != null) {
                rotateTweener.Kill();
            }

            moveTweener = BinTopView.DOLocalMove(BinTopPositionOpen, 0.4f).SetEase(Ease.OutExpo);
            rotateTweener = BinTopView.DOLocalRotate(BinTopRotationOpen, 0.4f).SetEase(Ease.OutExpo);
        }
    }

    /// <summary>
    /// Closes over 0.3s with InOutExpo and does nothing if the lid is already closed, so a close
    /// after a drop followed by a drag exit runs only once.
    /// </summary>
    private void CloseBin() {
        if (isGarbageBinOpen) {
            isGarbageBinOpen = false;

            if (moveTweener != null) {
                moveTweener.Kill();
            }
            if (rotateTweener != null) {
                rotateTweener.Kill();
            }

            moveTweener = BinTopView.DOLocalMove(BinTopPositionClosed, 0.3f).SetEase(Ease.InOutExpo);
            rotateTweener = BinTopView.DOLocalRotate(BinTopRotationClosed, 0.3f).SetEase(Ease.InOutExpo);
        }
    }
}

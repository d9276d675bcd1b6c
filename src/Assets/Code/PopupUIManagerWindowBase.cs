/*
 * Shared show and close behaviour for popup windows. Show registers the popup with UIController,
 * allows taps, optionally plays the open sound and fades and scales the window in. Close
 * unregisters it, blocks taps, optionally plays the close sound and fades it out, deactivating the
 * object when the fade completes. Subclasses check isTapAllowed in their tap handlers.
 */
using DG.Tweening;
using ZenraNia;
using UnityEngine;

public class PopupUIManagerWindowBase : MonoBehaviour
{
    private CanvasGroup canvasGroup;

    protected bool isTapAllowed;

    // PUBLIC METHODS

    public void Show(bool playSound = true, float delay = 0f)
    {
        UIController.instance.OnPopupShowed(this);
        isTapAllowed = true;
        if (playSound)
            GameManager.instance.soundKit.PlayClip(UIController.instance.openWindowClip, SoundKitChannel.SFX_CHANNEL);
        UnHide(delay);
    }

    public void Close(bool playSound = true, float delay = 0f, bool closeOthers = false)
    {
        UIController.instance.OnPopupClosed(this, closeOthers);
        isTapAllowed = false;
        if (playSound)
            GameManager.instance.soundKit.PlayClip(UIController.instance.closeWindowClip, SoundKitChannel.SFX_CHANNEL);
        Hide(delay);
    }

    public void Hide(float delay = 0f)
    {
        canvasGroup.alpha = 1f;
        transform.localScale = Vector3.one;
        canvasGroup.DOFade(0f, 0.1f).SetEase(Ease.OutQuad).SetDelay(delay).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
        transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.3f).SetEase(Ease.OutExpo).SetDelay(delay);
    }

    public void UnHide(float delay = 0f)
    {
        // Activating the object first runs OnEnable, which fills canvasGroup before the lines
        // below use it.
        gameObject.SetActive(true);
        // Killing the running tweens stops a pending Hide fade from deactivating the window after
        // it has been shown again.
        canvasGroup.DOKill();
        transform.DOKill();
        canvasGroup.alpha = 0f;
        transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        canvasGroup.DOFade(1f, 0.1f).SetEase(Ease.OutQuad).SetDelay(delay);
        transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutExpo).SetDelay(delay);
    }

    // MONOBEHAVIOUR METHODS

    void OnEnable()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }
}

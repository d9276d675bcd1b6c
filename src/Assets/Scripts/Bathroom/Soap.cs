using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// This components represents the soap within the bathroom, when the user taps on the soap, it 
/// will spit out a shower of foam.
/// </summary>
public class Soap : MonoBehaviour, IPointerClickHandler
{
    public Transform SoapView;                  // View of the soap.
    public GameObject TapDetector;              // Tap detector (actually a trigger collider).
    public GameObject Bubbles;                  // Bubble particles.
    public BoxCollider2D touchDetector;

    /// <summary>
    /// Flag telling if the current soap... as a soap, is busy spitting or is in idle mode.
    /// </summary>
    private bool isBusy;

    /// <summary>
    /// This method is called when the the user taps on the soap. This will perform an animation making the 
    /// soap look like it is being squeezed and shows the bubbles.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        // Taps are ignored until the squeeze tween finishes and clears the flag.
        if(isBusy)
        {
            return;
        }

        // The collider stays off for 2 seconds, longer than the 0.5 second squeeze, so taps cannot
        // queue up during the bubbles.
        touchDetector.enabled = false;

        isBusy = true;

        GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnTapSoap, ZenraNia.SoundKitChannel.SFX_CHANNEL);
        // Bubbles are turned off and back on so their enable logic runs again on every squeeze.
        Bubbles.SetActive(false);
        // Starts squashed (wider, shorter) so the elastic tween springs back to normal size over
        // 0.5 seconds.
        SoapView.localScale = new Vector3(1.2f, 0.8f, 1f);
        SoapView.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic).OnComplete(

            delegate()
            {
                isBusy = false;
            }

        );
        Bubbles.SetActive(true);

        DOTween.Sequence().AppendInterval(2f).AppendCallback(delegate()
        {
            // Runs 2 seconds after the tap whether or not the squeeze tween has finished.
            touchDetector.enabled = true;
        });
    }

    /// <summary>
    /// Called when this object is set to active. Disables the bubble particles. They are used as a visual representation
    /// that the soap was pressed down. When the scene loads this is not enabled. 
    /// </summary>
    private void OnEnable()
    {
        Bubbles.SetActive(false);
    }

    /// <summary>
    /// Called when this object is loaded for the first time. Disables the bubble particles. They are used as a visual representation
    /// that the soap was pressed down. When the scene loads this is not enabled.
    /// </summary>
    private void Start()
    {
        Bubbles.SetActive(false);
    }
}

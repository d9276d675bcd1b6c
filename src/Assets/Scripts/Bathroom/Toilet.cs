using DG.Tweening;
using ZenraNia;
using UnityEngine;

/// <summary>
/// Opens its lid for a dropped trapped character and flushes when the character is released.
/// </summary>
public class Toilet : MonoBehaviour
{
    public GameObject CaptureCharacterTouch;                    // Reference to the touch collider that would facilitate the dropping in of trapped characters.
    public Transform ToiletTop;                                    // The view of the toilet seat. Will be opened when the user drops in a trapped character.

    private Tweener toiletTopTweener;                               // The tweener that performs a transform animation on the toilet top seat.
    private BoxCollider binReceiver;                                // Detector for the drag 'n drop mechanism.

    /// <summary>
    /// Called when the Toilet script is loaded.
    /// </summary>
    private void Start()
    {
        // Expects a 3D BoxCollider on the same object, which acts as the drop receiver.
        binReceiver = GetComponent<BoxCollider>();
    }

    /// <summary>
    /// This method is called when a trapped character has been successfully dropped into the toilet.
    /// This method opens the toilet top and re-enables the touch collider after a second.
    /// </summary>
    /// <param name="character">Trapped characters.</param>
    public void OnCharacterInside(Interactable character)
    {
        OpenToiletTop();
        CaptureCharacterTouch.SetActive(false);
        // No second character can be dropped in until OnCharacterReleased turns the receiver back
        // on.
        binReceiver.enabled = false;

        // The touch collider comes back one second after the drop.
        DOTween.Sequence().AppendInterval(1f).AppendCallback(() => AfterBusiness());
    }

    /// <summary>
    /// This method is called when the trapped character has been released.
    /// This method will flush the toilet.
    /// </summary>
    public void OnCharacterReleased()
    {
        GameManager.instance.soundKit.PlayClip(SceneSound.instance.ToiletFlush, SoundKitChannel.SFX_CHANNEL);

        //  Will close the toilet top.
        CloseToiletTop();

        // Accepts drops again only after the flush.
        binReceiver.enabled = true;
    }

    /// <summary>
    /// This method enables the touch collider component.
    /// </summary>
    private void AfterBusiness()
    {
        CaptureCharacterTouch.SetActive(true);
    }

    /// <summary>
    /// This method will open the toilet top with a proper animation.
    /// </summary>
    public void OpenToiletTop()
    {
        // The running lid tween is killed so an open and a close never animate the lid at the same
        // time.
        if(toiletTopTweener != null)
        {
            toiletTopTweener.Kill();
        }

        // The lid turns 90 degrees on X in 0.2 seconds; CloseToiletTop turns it back to 0.
        toiletTopTweener = ToiletTop.DOLocalRotate(new Vector3(90f, 0f, 0f), 0.2f);
    }

    /// <summary>
    /// This method will close the toilet top with a proper animation.
    /// </summary>
    public void CloseToiletTop()
    {
        if(toiletTopTweener != null)
        {
            toiletTopTweener.Kill();
        }

        toiletTopTweener = ToiletTop.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.2f);
    }
}

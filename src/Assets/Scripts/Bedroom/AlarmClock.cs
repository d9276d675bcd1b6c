/*
 * Handles taps on the alarm clock. A tap plays the tap sound, shows particles and starts the clock
 * animation, and is ignored while busy. A DOTween sequence plays the alarm sound after 0.2 s and
 * clears the busy flag after 2.2 s.
 */
using UnityEngine;
using ZenraNia;
using DG.Tweening;
using UnityEngine.EventSystems;

public class AlarmClock : MonoBehaviour, IPointerClickHandler
{
    public Animator Animator;

    private bool isBusy;

	void IPointerClickHandler.OnPointerClick (PointerEventData eventData)
    {
        // The flag blocks overlapping taps until the sequence's last callback resets it.
        if (isBusy)
        {
            return;
        }

        isBusy = true;

        GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnTapSound, SoundKitChannel.SFX_CHANNEL);
        EffectsController.instance.ShowTapParticles(eventData.position);

        Animator.Play("Alarm Clock");

        Sequence sequence = DOTween.Sequence();

        sequence.AppendInterval(0.2f);
        sequence.AppendCallback(() => {
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnTapAlarmClock, SoundKitChannel.SFX_CHANNEL);
        });
        sequence.AppendInterval(2f);
        sequence.AppendCallback(() => {
            isBusy = false;
        });
    }
}

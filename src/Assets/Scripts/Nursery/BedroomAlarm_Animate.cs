/*
 * On click, the alarm clock hops up, wobbles side to side and bounces back down, with tap
 * particles and two sounds. isBusy ignores further clicks until the drop finishes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class BedroomAlarm_Animate : MonoBehaviour, IPointerClickHandler
{
    public Transform AlarmView;
    private bool isBusy;

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if (isBusy)
        {
            return;
        }

        isBusy = true;

        EffectsController.instance.ShowTapParticles(eventData.position);
        GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnTapSound);
        GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnTapAlarmClock);

        AlarmView.DOLocalMoveY(0.3f, 0.2f).SetEase(Ease.OutExpo);

        // Each 0.1 s rotation starts as the previous one ends: +20 at 0.2 s, alternating with -20
        // every 0.1 s until 0.9 s, then 10 at 1.0 s and 0 at 1.1 s, so the wobble ends upright.
        AlarmView.DOLocalRotate(new Vector3(0, 0, 20), 0.1f).SetDelay(0.2f);
        AlarmView.DOLocalRotate(new Vector3(0, 0, -20), 0.1f).SetDelay(0.3f);

        AlarmView.DOLocalRotate(new Vector3(0, 0, 20), 0.1f).SetDelay(0.4f);
        AlarmView.DOLocalRotate(new Vector3(0, 0, -20), 0.1f).SetDelay(0.5f);

        AlarmView.DOLocalRotate(new Vector3(0, 0, 20), 0.1f).SetDelay(0.6f);
        AlarmView.DOLocalRotate(new Vector3(0, 0, -20), 0.1f).SetDelay(0.7f);

        AlarmView.DOLocalRotate(new Vector3(0, 0, 20), 0.1f).SetDelay(0.8f);
        AlarmView.DOLocalRotate(new Vector3(0, 0, -20), 0.1f).SetDelay(0.9f);
        AlarmView.DOLocalRotate(new Vector3(0, 0, 10), 0.1f).SetDelay(1.0f);

        AlarmView.DOLocalRotate(new Vector3(0, 0, 0), 0.1f).SetDelay(1.1f);

        // The fall starts at 1 s, overlapping the last wobbles, and ends at 1.7 s, when the clock
        // becomes clickable again.
        AlarmView.DOLocalMoveY(0, 0.7f).SetEase(Ease.OutBounce).SetDelay(1f).OnComplete(() => { isBusy = false; });
    }
}

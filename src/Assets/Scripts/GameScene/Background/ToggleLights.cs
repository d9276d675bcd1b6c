/*
 * Toggles a light object on each click and plays feedback. Any running tweens are killed first.
 * LightScreen, when assigned, gets a quick random jolt followed by an elastic settle; otherwise
 * LightView is squashed and springs back to unit scale. Tap particles appear only when switching
 * on, and a sound plays on every click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using ZenraNia;

public class ToggleLights : MonoBehaviour, IPointerClickHandler
{
    public GameObject TouchDetector;
    public GameObject LightObject;
    public GameObject LightScreen;
    public Transform LightView;

    private Tweener lightTweener1;
    private Tweener lightTweener2;

    private bool isActive;

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        isActive = !isActive;
        LightObject.SetActive(isActive);

        if (lightTweener1 != null)
        {
            lightTweener1.Kill();
        }
        if (lightTweener2 != null)
        {
            lightTweener2.Kill();
        }

        if (LightScreen != null)
        {
            lightTweener1 = LightScreen.transform.DOLocalRotate(new Vector3(Random.Range(-15.0f, 15.0f), Random.Range(-15.0f, 15.0f), Random.Range(-15.0f, 15.0f)), 0.1f, RotateMode.Fast);
            // The 0.1 s delay starts this tween as the random jolt ends, so it settles on a fixed
            // rotation.
            lightTweener2 = LightScreen.transform.DOLocalRotate(new Vector3(2.0f, 0.17f, 5.0f), 0.8f, RotateMode.Fast).SetDelay(0.1f).SetEase(Ease.OutElastic);
        }
        else
        {
            LightView.localScale = new Vector3(1.2f, 0.8f, 1.2f);
            lightTweener1 = LightView.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic);
        }

        if (isActive)
        {
            ZenraNia.Singleton<EffectsController>.instance.ShowTapParticles(eventData.position);
        }

        ZenraNia.Singleton<GameManager>.instance.soundKit.PlayClip(ZenraNia.Singleton<SceneSound>.instance.OnDrag, ZenraNia.SoundKitChannel.SFX_CHANNEL);
    }
}

/*
 * A click plays a tap sound and particles, squashes the plant view, then springs it back to normal
 * scale over half a second. Clicks during the bounce are ignored through isBusy.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Plant : MonoBehaviour, IPointerClickHandler {

    public Transform PlantView;
    private bool isBusy;

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if (isBusy)
        {
            return;
        }

        isBusy = true;

        GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnTapSound);
        EffectsController.instance.ShowTapParticles(eventData.position);

        PlantView.localScale = new Vector3(1.2f, 0.8f, 1.2f);
        PlantView.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic).OnComplete(() => { isBusy = false; });
	}
}

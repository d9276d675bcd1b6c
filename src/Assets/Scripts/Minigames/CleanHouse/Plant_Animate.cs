/*
 * On a click, plays tap sound and particles and squashes the plant, which springs back with a 0.5
 * s elastic tween. isBusy ignores further clicks until that tween completes.
 */
using UnityEngine;
using DG.Tweening;
using ZenraNia;
using UnityEngine.EventSystems;
public class Plant_Animate : MonoBehaviour, IPointerClickHandler
{
	bool isBusy;
	public Transform PlantView;

	#region IPointerClickHandler implementation

	public void OnPointerClick (PointerEventData eventData)
	{
		if (isBusy) {
			return;
		}
		isBusy = true;
		GameManager.instance.soundKit.PlayClip (SceneSound.instance.OnTapSound, SoundKitChannel.SFX_CHANNEL);
		EffectsController.instance.ShowTapParticles (eventData.position);
		PlantView.localScale = new Vector3 (1.2f, 0.8f, 1.2f);
		PlantView.DOScale (Vector3.one, 0.5f).SetEase (Ease.OutElastic).OnComplete (() => {
			isBusy = false;
		});
	}

	#endregion
}

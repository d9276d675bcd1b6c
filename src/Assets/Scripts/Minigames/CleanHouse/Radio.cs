/*
 * Each click on the radio, unless a bounce is still running, plays tap feedback, squashes the view
 * and advances musicNumber.
 */
using DG.Tweening;
using ZenraNia;
using UnityEngine;
using UnityEngine.EventSystems;

public class Radio : MonoBehaviour, IPointerClickHandler
{
	bool isBusy;
	int musicNumber;
	public Transform RadioView;

	#region IPointerClickHandler implementation

	public void OnPointerClick (PointerEventData eventData)
	{
		if (isBusy) {
			return;
		}
		isBusy = true;
		GameManager.instance.soundKit.PlayClip (SceneSound.instance.OnTapSound, SoundKitChannel.SFX_CHANNEL);
		EffectsController.instance.ShowTapParticles (eventData.position);
		// Starting from 0, clicks select 1, 2, 0, 1 and so on.
		musicNumber ++;
		if (musicNumber > 2) {
			musicNumber = 0;
		}
		RadioView.localScale = new Vector3 (1.2f, 0.8f, 1.2f);
		// The scene music changes only once the bounce finishes, and further clicks are blocked
		// until then.
		RadioView.DOScale (Vector3.one, 0.5f).SetEase (Ease.OutElastic).OnComplete (ChangeMusic);
	}

	void ChangeMusic(){
		isBusy = false;
		SceneController.instance.ChangeMusic(musicNumber);
	}
	#endregion
}

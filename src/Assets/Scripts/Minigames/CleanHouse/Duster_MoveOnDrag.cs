/*
 * Swings the duster view between 160 and 200 degrees in an endless yoyo while it is dragged. It
 * turns on dust and plays the duster clip at every swing end, with a pitch of 0.8 to 1.2. Dropping
 * kills the swing and hides the dust.
 */
using DG.Tweening;
using ZenraNia;
using UnityEngine;

public class Duster_MoveOnDrag : MonoBehaviour, IWhileDragAndDropEvents
{
	public Transform DusterView;
	public GameObject DustParticles;
	Tween DusterTween;
	AudioSource dustSound;

	#region IWhileDragAndDropEvents implementation

	public void OnDrag ()
	{
		DusterView.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 160));
		DusterTween = DusterView.DOLocalRotate (new Vector3 (0, 0, 200), 0.35f).SetEase(Ease.InOutQuint)
			.SetLoops(-1, LoopType.Yoyo).OnStepComplete(PlayDusterSound);
		DustParticles.SetActive(true);
	}

	public void OnDrop (bool isCaptured)
	{
		if (DusterTween != null) {
			DusterTween.Kill (false);
		}
		// Rotation is not reset here, so the view keeps the angle it had when the tween was
		// killed.
		DustParticles.SetActive (false);
	}

	#endregion

	void PlayDusterSound(){
		dustSound = GameManager.instance.soundKit.PlayClip (SceneSound.instance.DusterBroom, SoundKitChannel.SFX_CHANNEL);
		dustSound.pitch = Random.Range (80f, 120f) * 0.01f;
	}

	// Use this for initialization
	void Start ()
	{
		DustParticles.SetActive (false);
	}
}

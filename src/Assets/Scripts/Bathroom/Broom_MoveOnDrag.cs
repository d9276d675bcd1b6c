/*
 * Sways the broom view between -20 and +20 degrees in an endless yoyo while it is dragged, with
 * the dust particles turned on. Dropping kills the sway, resets the rotation and hides the dust.
 */
using UnityEngine;
using ZenraNia;
using DG.Tweening;
public class Broom_MoveOnDrag : MonoBehaviour, IWhileDragAndDropEvents {

	public Transform BroomView;
	public GameObject DustParticles;
	Tween broomTween;

	AudioSource broomSoundSource;

	#region IWhileDragAndDropEvents implementation

	public void OnDrag ()
	{
		BroomView.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -20));
		// OnStepComplete fires at each end of the yoyo, so the broom sound plays once per 0.35 s
		// swing.
		broomTween = BroomView.DOLocalRotate (new Vector3 (0, 0, 20), 0.35f).SetEase(Ease.InOutQuint)
			.SetLoops(-1, LoopType.Yoyo).OnStepComplete(PlayBroomSound);
		DustParticles.SetActive(true);
	}
	
	public void OnDrop (bool isCaptured)
	{
		if (broomTween != null) {
			broomTween.Kill (false);
		}
		BroomView.transform.localRotation = Quaternion.identity;
		DustParticles.SetActive (false);
	}
	
	#endregion
	
	void PlayBroomSound(){
		broomSoundSource = GameManager.instance.soundKit.PlayClip (SceneSound.instance.DusterBroom, SoundKitChannel.SFX_CHANNEL);
		// A random 80 to 120 scaled by 0.01 gives a pitch between 0.8 and 1.2.
		broomSoundSource.pitch = Random.Range (80f, 120f) * 0.01f;
	}

	// Use this for initialization
	void Start ()
	{
		DustParticles.SetActive (false);
	}
}

/*
 * Swings the mop view while it is dragged. OnDrag snaps it to -20 degrees and yoyos it to +20
 * forever. OnDrop kills that tween and straightens the view.
 */
using UnityEngine;
using DG.Tweening;

public class BathroomMop : MonoBehaviour, IWhileDragAndDropEvents {

	public Transform MopView;
	Tween broomTween;

	#region IWhileDragAndDropEvents implementation

	public void OnDrag ()
	{
		MopView.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -20));
		broomTween = MopView.DOLocalRotate (new Vector3 (0, 0, 20), 0.25f).SetEase(Ease.InOutQuint)
			.SetLoops(-1, LoopType.Yoyo);
	}
	
	public void OnDrop (bool isCaptured)
	{
		if (broomTween != null) {
			broomTween.Kill (false);
		}
		MopView.transform.localRotation = Quaternion.identity;
	}
	
	#endregion
}

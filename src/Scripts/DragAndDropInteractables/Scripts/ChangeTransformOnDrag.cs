/*
 * Animates an interactable's view transform toward a configured scale and local rotation when a
 * drag starts or ends, and both phases ease the view's local position back to zero. Each entry
 * point first kills the running tweens, so a new drag phase does not compete with the previous
 * phase's animation. All tweens last 0.2 seconds with an OutQuad ease.
 */
using UnityEngine;
using DG.Tweening;

public class ChangeTransformOnDrag : MonoBehaviour {
    public Vector3 ScaleOnStartDrag = Vector3.one;
    public Vector3 RotationOnStartDrag = Vector3.zero;
    public Vector3 ScaleOnEndDrag = Vector3.one;
    public Vector3 RotationOnEndDrag = Vector3.zero;

	public Transform InteractableViewTransform;

	private Tween scaleTween;
	private Tween rotateTween;
	private Tween moveTween;

	void Start () {
		// When no view is assigned in the inspector, the view of the Interactable on the same
		// object is used, so that component must exist.
		if (InteractableViewTransform == null)
			InteractableViewTransform = GetComponent<Interactable>().View.transform;
	}

	public void RemoveTweeners()
	{
		if (scaleTween != null)
			scaleTween.Kill();

		if (rotateTween != null)
			rotateTween.Kill();

		if (moveTween != null)
			moveTween.Kill();
	}

	public void ChangeTransformOnStartDrag()
	{
		RemoveTweeners();

		scaleTween = InteractableViewTransform.DOScale(ScaleOnStartDrag, 0.2f).SetEase(Ease.OutQuad);
		rotateTween = InteractableViewTransform.DOLocalRotate(RotationOnStartDrag, 0.2f).SetEase(Ease.OutQuad);
		moveTween = InteractableViewTransform.DOLocalMove(Vector3.zero, 0.2f).SetEase(Ease.OutQuad);
	}

	public void ChangeTransformOnEndDrag()
	{
		RemoveTweeners();
		scaleTween = InteractableViewTransform.DOScale(ScaleOnEndDrag, 0.2f).SetEase(Ease.OutQuad);
		rotateTween = InteractableViewTransform.DOLocalRotate(RotationOnEndDrag, 0.2f).SetEase(Ease.OutQuad);
		moveTween = InteractableViewTransform.DOLocalMove(Vector3.zero, 0.2f).SetEase(Ease.OutQuad);
	}
}

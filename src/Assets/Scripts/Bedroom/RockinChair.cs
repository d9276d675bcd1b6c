/*
 * Rocks a chair while a character sits in it. Capturing a character tilts the view to +10 degrees,
 * then an endless yoyo swings it between +10 and -10. At each swing end the chair checks whether
 * anyone is still seated; once nobody is, the loop is killed, and its kill callback eases the
 * chair back to zero. The other capture callbacks do nothing, and OnOtherInteractableCaptured
 * always returns false.
 */
using UnityEngine;
using DG.Tweening;
using ZenraNia;

public class RockinChair : MonoBehaviour, ICaptureCharacterEvents
{
	public Transform RockingChairView;

	private const float balanceDir = 10f;

	private Tween startBalanceTween;
	private Tween balancingTween;
	private Tween endBalanceTween;

	private Interactable characterSitted;

	public bool OnOtherInteractableCaptured(Interactable interactable)
	{
		return false;
	}

	public void OnDragWithoutCapturedCharacter(Interactable interactable)
	{
		
	}

	public void OnDragCharacterOver(Interactable interactable)
	{
		
	}

	public void OnDragCharacterExit(Interactable interactable)
	{
		
	}

	public void OnCharacterCaptured(Interactable interactable)
	{
		characterSitted = interactable;
		StartBalance ();
	}

	public void OnCharacterReleased(Interactable interactable)
	{
		characterSitted = null;
	}

	public void OnTouchDetectorTap(Interactable interactable)
	{
	}

	private void StartBalance()
	{
		if (startBalanceTween != null)
		{
			startBalanceTween.Kill();
			startBalanceTween = null;
		}

		if (endBalanceTween != null)
		{
			endBalanceTween.Kill();
			endBalanceTween = null;
		}

		startBalanceTween = RockingChairView.DOLocalRotate(new Vector3(balanceDir, 0f, 0f), 0.3f)
			.OnComplete(KeepBalance);
	}

	private void KeepBalance()
	{
		if (balancingTween != null)
		{
			balancingTween.Kill();
			balancingTween = null;
		}

		// Each half-swing takes 0.4666666 s. EndBalance runs through OnKill, so any kill of this
		// tween starts the return to rest.
		balancingTween = RockingChairView.DOLocalRotate(new Vector3(-balanceDir, 0f, 0f), 0.4666666f)
			.SetEase(Ease.InOutQuad)
			.SetLoops(-1, LoopType.Yoyo)
			.OnStepComplete(CheckIfPlayerIsSitted)
			.OnKill(EndBalance);
	}

	private void CheckIfPlayerIsSitted()
	{
		// This runs only at swing ends, so after a character is released the chair finishes its
		// current half-swing before stopping.
		if (!characterSitted)
		{
			if(balancingTween != null)
			{
				balancingTween.Kill();
			}
		}
	}

	private void EndBalance()
	{
		if (startBalanceTween != null)
		{
			startBalanceTween.Kill();
			startBalanceTween = null;
		}

		if (endBalanceTween != null)
		{
			endBalanceTween.Kill();
			endBalanceTween = null;
		}

		endBalanceTween = RockingChairView.DOLocalRotate(Vector3.zero, 0.5f);
	}

	void Start()
	{

	}
}

/*
 * Runs a cradle that a character can be put into. Capturing a character strips what it holds: up
 * to two plushes stay in the cradle's left and right slots, and other held items are pushed away
 * with a force. The bed spread is dragged vertically to cover the sleeper; ending the drag with it
 * nearly fully raised plays a sleep sound, smiling eyes and the ZZZ object. Taps rock the cradle
 * through delayed rotation tweens, and decoration taps cycle the visible decoration. The plush
 * slots are shared with BedPlush.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using ZenraNia;

public class Cradle : MonoBehaviour, ICaptureCharacterEvents
{
	public Transform cradleView;
	public Transform cradleDecorationsGroup;
	public GameObject sleepingZZZ;

	public Transform bedSpread;

	/// <summary>
	/// RejectInteractable multiplies rejectionDirection component by component with
	/// rejectionMultiplier, then scales the result by rejectionForce, or by twenty times that for
	/// characters.
	/// </summary>
	[Header ("Interactable Rejection")]
	public Vector3 rejectionDirection;
	public Vector3 rejectionMultiplier;
	public float rejectionForce;

	private Interactable characterInBed;
	private Interactable plushInBedLeftHand;
	private Interactable plushInBedRightHand;

	private const float balanceAngle = 10f;
	private const float balanceTime = 1f;

	private int actualDecoration;
	private bool isBalancing;

	private float lastTouchY;
	/// <summary>
	/// Holds the spread's Z scale, kept between 0.3 and 1. OnBedSpreadTouchEnd reads it to decide
	/// whether the character sleeps.
	/// </summary>
	private float bedSpreadsScaleInZ = 1f;

	public void OnDraggingOver(Interactable interactable)
	{
		
	}

	public void OnDragExit(Interactable interactable)
	{
		
	}

	public void OnDragCharacterOver(Interactable interactable)
	{
		
	}

	public void OnDragCharacterExit(Interactable interactable)
	{
		
	}

	public void OnDragWithoutCapturedCharacter(Interactable interactable)
	{
		
	}

	public void OnCharacterCaptured(Interactable interactable)
	{
		// A plush in the left hand moves into the left slot, first pushing out any plush already
		// there. Any other held item is released, pushed away and has its view rotation reset.
		if (interactable.InteractableCharacter.LeftHandInteractable != null)
		{
			if (interactable.InteractableCharacter.LeftHandInteractable.GetComponent<Interactable>().InteractableType == InteractableType.PLUSH)
			{
				if (plushInBedLeftHand != null)
				{
					plushInBedLeftHand.GetComponent<BedPlush>().ReleasePlush();
					RejectInteractable(plushInBedLeftHand);
					plushInBedLeftHand = null;
				}
				plushInBedLeftHand = interactable.InteractableCharacter.LeftHandInteractable.GetComponent<Interactable>();
				interactable.InteractableCharacter.LeftHandInteractable.ReleaseFromWearing(false);
				plushInBedLeftHand.GetComponent<BedPlush>().SetPlushInBed(cradleView, this, "Left");
			}
			else
			{
				var interactableInHand = interactable.InteractableCharacter.LeftHandInteractable.GetComponent<Interactable>();
				interactable.InteractableCharacter.LeftHandInteractable.ReleaseFromWearing(false);
				RejectInteractable(interactableInHand);
				interactableInHand.View.transform.localRotation = Quaternion.identity;
			}
		}

		// The right hand and the right slot are handled the same way.
		if (interactable.InteractableCharacter.RightHandInteractable != null)
		{
			if (interactable.InteractableCharacter.RightHandInteractable.GetComponent<Interactable>().InteractableType == InteractableType.PLUSH)
			{
				if (plushInBedRightHand != null)
				{
					plushInBedRightHand.GetComponent<BedPlush>().ReleasePlush();
					RejectInteractable(plushInBedRightHand);
					plushInBedRightHand = null;
				}
				plushInBedRightHand = interactable.InteractableCharacter.RightHandInteractable.GetComponent<Interactable>();
				interactable.InteractableCharacter.RightHandInteractable.ReleaseFromWearing(false);
				plushInBedRightHand.GetComponent<BedPlush>().SetPlushInBed(cradleView, this, "Right");
			}
			else
			{
				var interactableInHand = interactable.InteractableCharacter.RightHandInteractable.GetComponent<Interactable>();
				interactable.InteractableCharacter.RightHandInteractable.ReleaseFromWearing(false);
				RejectInteractable(interactableInHand);
				interactableInHand.View.transform.localRotation = Quaternion.identity;
			}
		}

		// Body items are removed only from characters that are not babies.
		if (interactable.InteractableCharacter.BodyInteractable != null)
		{
			// For proper animation
			if (interactable.InteractableCharacter.CharacterType != CharacterType.Baby)
			{
				var interactableInHand = interactable.InteractableCharacter.BodyInteractable.GetComponent<Interactable>();
				interactable.InteractableCharacter.BodyInteractable.ReleaseFromWearing(false);
				RejectInteractable(interactableInHand);
				interactableInHand.View.transform.localRotation = Quaternion.identity;
			}
		}

		// Plushes in the cradle stop taking touches while a character lies there;
		// OnCharacterReleased turns them back on.
		if (plushInBedLeftHand != null)
		{
			plushInBedLeftHand.TouchCollider.enabled = false;
		}
		if (plushInBedRightHand != null)
		{
			plushInBedRightHand.TouchCollider.enabled = false;
		}

		characterInBed = interactable;
		characterInBed.InteractableCharacter.isLying = true;

		// Each capture resets the spread to its lowest scale, 0.3, so the character has to be
		// covered again.
		bedSpreadsScaleInZ = 0.3f;
		bedSpread.localScale = new Vector3(1f, 1f, 0.3f);

		sleepingZZZ.SetActive(false);
	}

	public void OnCharacterReleased(Interactable interactable)
	{
		// Expects a previously captured character, since characterInBed is used here without a
		// check.
		characterInBed.InteractableCharacter.isLying = false;
		characterInBed.InteractableCharacter.isSleeping = false;
		characterInBed = null;

		if (plushInBedLeftHand != null)
		{
			// Re-enabling waits 0.1 s and then rechecks characterInBed, so a character captured
			// again within that delay keeps the plush untouchable.
			Sequence sequence = DOTween.Sequence();
			sequence.AppendInterval(0.1f);
			sequence.AppendCallback(delegate
			{
				plushInBedLeftHand.TouchCollider.enabled = characterInBed == null;
			});
		}

		if (plushInBedRightHand != null)
		{
			Sequence sequence = DOTween.Sequence();
			sequence.AppendInterval(0.1f);
			sequence.AppendCallback(delegate
			{
				plushInBedRightHand.TouchCollider.enabled = characterInBed == null;
			});
		}

		sleepingZZZ.SetActive(false);
	}

	public void OnTouchDetectorTap(Interactable interactable)
	{
		BalanceBed();
	}

	/// <summary>
	/// Plushes fill the left slot first, then the right, and a third plush is pushed away; every
	/// plush returns true. Non-plush items without a character component are pushed away, and all
	/// non-plush items return false.
	/// </summary>
	public bool OnOtherInteractableCaptured(Interactable interactable)
	{
		if (interactable.InteractableType == InteractableType.PLUSH)
		{
			if (plushInBedLeftHand == null)
			{
				plushInBedLeftHand = interactable;
				if (characterInBed != null)
				{
					plushInBedLeftHand.TouchCollider.enabled = false;
				}
				plushInBedLeftHand.GetComponent<BedPlush>().SetPlushInBed(cradleView, this, "Left");
			}
			else if (plushInBedRightHand == null)
			{
				plushInBedRightHand = interactable;
				if (characterInBed != null)
				{
					plushInBedRightHand.TouchCollider.enabled = false;
				}
				plushInBedRightHand.GetComponent<BedPlush>().SetPlushInBed(cradleView, this, "Right");
			}
			else
			{
				RejectInteractable(interactable);
			}
			return true;
		}
		else
		{
			if (interactable.InteractableCharacter == null)
			{
				RejectInteractable(interactable);
			}
			return false;
		}
	}

	public void OnBedSpreadTouchBegin(PointerEventData eventData)
	{
		// Uses the Z difference between the originally pressed point and the camera as the
		// projection depth; only the resulting Y is kept.
		var touchWorldPosition = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, eventData.pointerPressRaycast.worldPosition.z - Camera.main.transform.position.z));
		lastTouchY = touchWorldPosition.y;
	}

	public void OnBedSpreadTouch(PointerEventData eventData)
	{
		var newScale = bedSpread.localScale;

		var touchWorldPosition = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, eventData.pointerPressRaycast.worldPosition.z - Camera.main.transform.position.z));

		// Vertical world movement since the last event is added directly to the Z scale and
		// clamped to 0.3..1. For example, a scale of 0.5 with a 0.7 upward move gives 1.2, which
		// is clamped to 1.
		var diff = touchWorldPosition.y - lastTouchY;
		newScale.z += diff;
		newScale.z = Mathf.Max(newScale.z, 0.3f);
		newScale.z = Mathf.Min(newScale.z, 1f);

		bedSpread.localScale = newScale;
		bedSpreadsScaleInZ = newScale.z;

		lastTouchY = touchWorldPosition.y;
	}

	public void OnBedSpreadTouchEnd(PointerEventData eventData)
	{
		if (characterInBed != null)
		{
			// Only a spread above 0.95 counts as covering. Cats purr, and other characters play
			// the sleeping clip.
			if (bedSpreadsScaleInZ > 0.95f)
			{
				if (characterInBed.InteractableCharacter.CharacterType == CharacterType.Cat)
				{
					GameManager.instance.soundKit.PlayClip(SceneSound.instance.CatPurring, SoundKitChannel.VOICE_CHANNEL);
				}
				else
				{
					GameManager.instance.soundKit.PlayClip(SceneSound.instance.CharacterSleeping, SoundKitChannel.VOICE_CHANNEL);
				}
				characterInBed.InteractableCharacter.characterAnimation.ShowEyesSmile();
				sleepingZZZ.SetActive(true);
			}
			else
			{
				characterInBed.InteractableCharacter.characterAnimation.ShowEyesNormal();
				sleepingZZZ.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Sides are matched by the exact strings "Left" and "Right"; any other value changes nothing.
	/// </summary>
	public void OnPlushReleased(string side)
	{
		if (side == "Left")
		{
			plushInBedLeftHand = null;
		}
		else if (side == "Right")
		{
			plushInBedRightHand = null;
		}
	}

	public void SetStartingPlush(string side, Interactable bedPlush)
	{
		if (side == "Left")
		{
			plushInBedLeftHand = bedPlush;
		}
		else if (side == "Right")
		{
			plushInBedRightHand = bedPlush;
		}
	}

	public void OnBedSpreadTap()
	{
		BalanceBed();
	}

	public void OnBedDecorationTap()
	{
		// Wraps to 0 after the last child, so with three children the index runs 0, 1, 2, 0.
		actualDecoration++;
		if (actualDecoration >= cradleDecorationsGroup.childCount)
		{
			actualDecoration = 0;
		}
		GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnTapSound, SoundKitChannel.SFX_CHANNEL);
		ShowNewDecoration();
	}

	private void BalanceBed()
	{
		// Taps during a rock are ignored until the final tween completes.
		if (isBalancing)
		{
			return;
		}

		isBalancing = true;
		GameManager.instance.soundKit.PlayClip(SceneSound.instance.BedRocking, SoundKitChannel.SFX_CHANNEL);
		// Four tweens are chained by delays: 0.5 s to +10 degrees; from 0.5 s, 5 s toward -10 with
		// a flash ease (argument 6); from 5.5 s, 0.5 s to -2 degrees; from 6 s, 0.4 s back to
		// zero. The cradle is free again at 6.4 s.
		cradleView.DOLocalRotate(new Vector3(0f, 0f, balanceAngle), 0.5f)
			.SetEase(Ease.InOutQuad);

		cradleView.DOLocalRotate(new Vector3(0f, 0f, -balanceAngle), 5f)
			.SetDelay(0.5f)
			.SetEase(Ease.InOutFlash, 6f, 0f);

		cradleView.DOLocalRotate(new Vector3(0f, 0f, -balanceAngle * 0.2f), 0.5f)
			.SetDelay(5.5f)
			.SetEase(Ease.InOutQuad);

		cradleView.DOLocalRotate(Vector3.zero, 0.4f)
			.SetDelay(6f)
			.SetEase(Ease.InOutQuad)
			.OnComplete(delegate
			{
				isBalancing = false;
			});
	}

	/// <summary>
	/// Shows only the child at actualDecoration and pops it from scale (0.4, 0.8, 0.4) to 1 with an
	/// elastic ease. Unless called from Start, tap particles appear 35 px right of and 10 px below
	/// the cradle's screen position.
	/// </summary>
	private void ShowNewDecoration(bool isStart = false)
	{
		for (int i = 0; i < cradleDecorationsGroup.childCount; i++)
		{
			cradleDecorationsGroup.GetChild(i).gameObject.SetActive(i == actualDecoration);
			// Anim
			if (i == actualDecoration)
			{
				cradleDecorationsGroup.GetChild(i).localScale = new Vector3(0.4f, 0.8f, 0.4f);
				cradleDecorationsGroup.GetChild(i).DOScale(new Vector3(1f, 1f, 1f), 0.7f).SetEase(Ease.OutElastic);
			}
		}

		if (!isStart)
		{
			var pos = Camera.main.WorldToScreenPoint(transform.position);
			pos.x += 35f;
			pos.y -= 10f;
			EffectsController.instance.ShowTapParticles(pos);
		}
	}

	private void RejectInteractable(Interactable interactable)
	{
		// For example, direction (1, 1, 0), multiplier (2, 3, 1) and force 10 give a force of (20,
		// 30, 0), or (400, 600, 0) for a character.
		var directionVelocity = rejectionDirection;
		directionVelocity.x *= rejectionMultiplier.x;
		directionVelocity.y *= rejectionMultiplier.y;
		directionVelocity.z *= rejectionMultiplier.z;

		// Gravity, the between-interactables collider and a solid surface collider are all turned
		// on before the push, so the item can fly and land.
		interactable.Rigidbody.isKinematic = false;
		interactable.Rigidbody.useGravity = true;
		interactable.BetweenInteractablesCollider.gameObject.SetActive(true);
		interactable.SurfaceCollider.isTrigger = false;
		var force = rejectionForce;
		if (interactable.InteractableCharacter != null)
		{
			force *= 20f;
		}
		interactable.Rigidbody.AddForce(directionVelocity * force);
	}

	#region MonoBehaviour Functions
	void Start()
	{
		ShowNewDecoration(true);
		sleepingZZZ.SetActive(false);
	}
	#endregion
}

/*
 * Launches a dropped toy rocket once it has come to rest. OnDrop arms a wait, Update watches for
 * the rigidbody to stop, and LaunchRocket plays the launch animation, smoke and timed sounds.
 * During the launch the interactable is marked busy and made kinematic. After four seconds,
 * AfterMovingRocket resets the animation to its first frame and hands control back to physics.
 * OnDrag clears both flags, which cancels a pending wait.
 */
using UnityEngine;
using DG.Tweening;
using ZenraNia;

public class Rocket : MonoBehaviour, IWhileDragAndDropEvents
{
	public Animator Animator;
	public Transform RocketView;
	public GameObject SmokeParticles;

	private Interactable interactable;

	private bool isWaitingToMove;
	private bool isBusy;
	private float lastPosY;

	public void OnDrag()
	{
		isBusy = false;
		isWaitingToMove = false;
	}

	public void OnDrop(bool isCaptured)
	{
		if (isBusy)
		{
			return;
		}
		// A drop into storage never arms a launch.
		if (interactable.InteractableStorable.IsStored)
		{
			return;
		}
		isBusy = true;
		isWaitingToMove = true;
	}

	private void LaunchRocket()
	{
		interactable.SetBusy(true);
		interactable.Rigidbody.isKinematic = true;

		Animator.Play("RocketLaunch", -1, 0f);
		Animator.speed = 1f;

		SmokeParticles.SetActive(true);

		PlayRocketPrepareSound();
		Sequence soundSequence = DOTween.Sequence();
		soundSequence.AppendInterval(1f);
		soundSequence.AppendCallback(PlayRocketLaunchSound);
		soundSequence.AppendInterval(2f);
		soundSequence.AppendCallback(PlayRocketFloorSound);
		soundSequence.AppendInterval(0.55f);
		soundSequence.AppendCallback(PlayRocketFloorSound);

		Sequence endSequence = DOTween.Sequence();
		// The end callback at 4 s comes after the last floor sound, which plays at 3.55 s (1 + 2 +
		// 0.55).
		endSequence.AppendInterval(4f);
		endSequence.AppendCallback(AfterMovingRocket);

		Sequence smokeSequence = DOTween.Sequence();
		smokeSequence.AppendInterval(2f);
		smokeSequence.AppendCallback(StopSmoke);
	}

	private void StopSmoke()
	{
		SmokeParticles.SetActive(false);
	}

	public void AfterMovingRocket()
	{
		Animator.Play("RocketLaunch", -1, 0f);
		Animator.speed = 0f;

		isBusy = false;
		interactable.SetBusy(false);
		interactable.Rigidbody.isKinematic = false;
	}

	void OnEnable()
	{
		Animator.Play("RocketLaunch", -1, 0f);
		Animator.speed = 0f;
	}

	void Start ()
	{
		interactable = GetComponent<Interactable>();
	}

	void Update()
	{
		if (isWaitingToMove)
		{
			// A launch needs zero vertical velocity and the same Y position as in the previous
			// frame, so a rocket that is still falling or bouncing keeps waiting. lastPosY is
			// refreshed every frame while waiting.
			if (interactable.Rigidbody.velocity.y == 0f)
			{
				if (interactable.transform.position.y == lastPosY)
				{
					isWaitingToMove = false;
					LaunchRocket();
				}
			}
			lastPosY = interactable.transform.position.y;
		}
	}

	private void PlayRocketPrepareSound()
	{
		GameManager.instance.soundKit.PlayClip(SceneSound.instance.RocketPrepare, SoundKitChannel.SFX_CHANNEL);
	}

	private void PlayRocketLaunchSound()
	{
		GameManager.instance.soundKit.PlayClip(SceneSound.instance.RocketLaunch, SoundKitChannel.SFX_CHANNEL);
	}

	private void PlayRocketFloorSound()
	{
		GameManager.instance.soundKit.PlayClip(SceneSound.instance.RocketFloor, SoundKitChannel.SFX_CHANNEL);
	}
}

/*
 * Rides a character along a path on the tricycle. Capturing a character plays a sound, releases
 * anything held in either hand and starts the path animator; releasing the character pauses it.
 * While a character is aboard, Update spins the pedals about x. On enable the animator is paused
 * and shouldRunTricycle is set, so the first Update with a character aboard resumes the path once.
 */
using DG.Tweening;
using Jacovone;
using ZenraNia;
using UnityEngine;

public class Tricycle_RideCharacter : MonoBehaviour, ICaptureCharacterEvents
{
	public PathMagicAnimator TricyclePathAnimator;
	public GameObject TricyclePedals;

	Vector3 angles;
	Vector3 anglesDelta = new Vector3 (10, 0, 0);
	bool shouldRunTricycle;
	#region implemented abstract members of ICaptureCharacterEvents

	bool isCharacterOnTricycle;

	public void OnCharacterCaptured (Interactable interactable)
	{
		GameManager.instance.soundKit.PlayClip (SceneSound.instance.KidOnTricycle, SoundKitChannel.SFX_CHANNEL);
		if (interactable.InteractableCharacter.LeftHandInteractable != null) {
			interactable.InteractableCharacter.LeftHandInteractable.ReleaseFromWearing (false);
		}
		if (interactable.InteractableCharacter.RightHandInteractable != null) {
			interactable.InteractableCharacter.RightHandInteractable.ReleaseFromWearing (false);
		}
		isCharacterOnTricycle = true;
		TricyclePathAnimator.Play ();
	}

	public void OnCharacterReleased (Interactable interactable)
	{
		isCharacterOnTricycle = false;
		TricyclePathAnimator.Pause ();
	}

	public void OnTouchDetectorTap (Interactable interactable)
	{

	}

	public bool OnOtherInteractableCaptured (Interactable interactable)
	{
		return false;
	}

	public void OnDragWithoutCapturedCharacter (Interactable interactable)
	{
		
	}

	#endregion

	public void OnDragCharacterOver (Interactable interactable)
	{
		
	}

	public void OnDragCharacterExit (Interactable interactable)
	{
		
	}

	void OnEnable ()
	{
		TricyclePathAnimator.Pause ();
		shouldRunTricycle = true;
	}

	void Update ()
	{
		if (shouldRunTricycle && isCharacterOnTricycle) {
			shouldRunTricycle = false;
			TricyclePathAnimator.Play ();
		}
		if (isCharacterOnTricycle) {
			TricyclePedals.transform.localRotation = Quaternion.Euler (angles);
			// Subtracting 10 degrees per frame turns the pedals a full revolution every 36 frames;
			// each frame applies the value from the frame before.
			angles -= anglesDelta;
		}
	}
}

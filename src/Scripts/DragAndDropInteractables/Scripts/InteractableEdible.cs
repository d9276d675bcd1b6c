/*
 * Lets adults and kids eat an edible interactable. Dragging it over a non-baby character opens
 * that character's mouth and plays a voice clip chosen by character type, and dragging away hides
 * the mouth and stops the clip. Releasing it on a character starts EatEdible, which freezes
 * physics and flies the view to the mouth while shrinking it to zero over 0.5 s. On completion the
 * view is restored and the item is handed to InteractableDisposable. isBusy stops a second eat
 * from starting while the first animation runs.
 */
using UnityEngine;
using DG.Tweening;
using ZenraNia;

public class InteractableEdible : InteractableWithCharacter {
	private Interactable interactable;
	private Character eatingCharacter;
	private bool isBusy = false;
	public bool allowToEat = true;
	private AudioSource openMouthSource;

	// Use this for initialization
	void Start () {
		interactable = GetComponent<Interactable>();
	}

	public override bool OnReleasedOnCharacter(Character character)
	{
		// CharacterType is a flag set, and this mask test passes when the character has any adult
		// bit or any kid bit.
		if ((character.CharacterType & (CharacterType.Any_Adult | CharacterType.Any_Kid)) > 0)
		{
			if (allowToEat)
			{
			    EatEdible();
			    return true;
			}
		}

		return false;
	}

	public override void OnDraggingOverCharacter(Character character)
	{
		if ((character.CharacterType & CharacterType.Baby) > 0)
			return;

		if (allowToEat == false)
			return;

		eatingCharacter = character;
		eatingCharacter.characterAnimation.SetMouthVisible(true);

		// The voice plays once per hover, because OnDraggingExitCharacter clears the source so the
		// next hover plays again. Types without a case play no clip.
		if (openMouthSource == null)
		{
	        switch (eatingCharacter.CharacterType)
	        {
	            case CharacterType.Adult_Male:
		            openMouthSource = GameManager.instance.soundKit.PlayClip(SceneSound.instance.FatherOpenMouth, SoundKitChannel.VOICE_CHANNEL);
					break;

	            case CharacterType.Adult_Female:
			        openMouthSource = GameManager.instance.soundKit.PlayClip(SceneSound.instance.MotherOpenMouth, SoundKitChannel.VOICE_CHANNEL);
		            break;

	            case CharacterType.Kid_Male:
			        openMouthSource = GameManager.instance.soundKit.PlayClip(SceneSound.instance.SonOpenMouth, SoundKitChannel.VOICE_CHANNEL);
		            break;

	            case CharacterType.Kid_Female:
			        openMouthSource = GameManager.instance.soundKit.PlayClip(SceneSound.instance.DaughterOpenMouth, SoundKitChannel.VOICE_CHANNEL);
		            break;
	        }
		}
	}

	public override void OnDraggingExitCharacter (Character character)
	{
		if (character == null)
			return;

		// The mouth is left open while eating is in progress, and openMouthSource is cleared in
		// every case.
		if (character.CharacterType != CharacterType.Baby && isBusy == false && allowToEat)
		{
			isBusy = false;

			if (eatingCharacter != null)
				eatingCharacter.characterAnimation.SetMouthVisible(false);

			if (openMouthSource != null)
				openMouthSource.Stop();
		}

		openMouthSource = null;
	}

	private void EatEdible()
	{
		if (isBusy)
			return;

		// An item that is being worn, or that is not being dragged right now, is not eaten.
		if (interactable.InteractableWearable != null && interactable.InteractableWearable.IsWeared)
			return;

		if (interactable.DragAndDrop.IsDragging == false)
			return;

		isBusy = true;
		interactable.SetBusy(true);
		interactable.Rigidbody.useGravity = false;
		interactable.Rigidbody.velocity = Vector3.zero;
		interactable.Rigidbody.isKinematic = true;
		interactable.SurfaceCollider.enabled = false;
		interactable.BetweenInteractablesTrigger.enabled = false;
		interactable.BetweenInteractablesTrigger.enabled = false;
		interactable.TouchCollider.enabled = false;

		interactable.SetViewLayerOnTop(interactable.View);
		// The target is the mouth pivot offset by 0.2 in y and -0.35 in z.
		Vector3 mouthPosition = eatingCharacter.mouthPivot.transform.position + new Vector3(0, 0.2f, -0.35f);
		interactable.View.transform.DOMove(mouthPosition, 0.5f);
		// DisposeEdible runs when the shrink ends, 0.5 s later.
		interactable.View.transform.DOScale(Vector3.zero, 0.5f).OnComplete(DisposeEdible);

		if (eatingCharacter != null)
			eatingCharacter.characterAnimation.ShowAnimation(CharacterAnimation.EATING);

		GameManager.instance.soundKit.PlayClip(SceneSound.instance.CharacterEating, SoundKitChannel.VOICE_CHANNEL);
	}

	private void DisposeEdible()
	{
		isBusy = false;
		interactable.SetViewLayerOriginal(interactable.View);

		// The view's local pose and the colliders are restored before disposal so that a respawned
		// or re-collected item can be used again.
		if (interactable.InteractableDisposable != null)
		{
			interactable.View.transform.localPosition = Vector3.zero;
			interactable.View.transform.localScale = Vector3.one;
			interactable.SurfaceCollider.enabled = true;
			interactable.TouchCollider.enabled = true;
			interactable.InteractableDisposable.Dispose();
		}
	}

}

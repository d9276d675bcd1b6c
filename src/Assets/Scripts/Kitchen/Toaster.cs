/*
 * Toasts one bread slice at a time. A bread drop on an empty toaster marks it full, freezes the
 * slice and tweens it to a point above the toaster. On arrival the slice is clustered and the
 * lever and toast sink. Timed sequences then play the down sound at 0.5 s, start steam at 1.0 s
 * and pop the toast at 2.5 s, after which the slice can be dragged again. isEmpty stays false
 * until OnToastWasRemoved is called.
 */
using UnityEngine;
using ZenraNia;
using DG.Tweening;

public class Toaster : MonoBehaviour, IDragAndDropEvents
{
	public ReceiverCluster toasterCluster;
	public GameObject touchDetectorToaster;
	public Transform toasterButton;
	public Transform toastGroup;
	public ParticleSystem steamParticles;
	public bool isEmpty = true;

	/// <summary>
	/// Start adds this to the toaster's world position to get where the slice flies. It is computed
	/// only once.
	/// </summary>
	private Vector3 toastDestinationDelta = new Vector3(0, 1, 0);
	private Vector3 toastDestination;

	/// <summary>
	/// Local targets for the lever and toast group: the group drops 0.2 below its rest position
	/// while toasting and springs back in EndToasting.
	/// </summary>
	private float toastButtonDestinationY = -0.2f;
	private Vector3 toastGroupPosition = new Vector3(-0.07f, 0.395f, 0);
	private Vector3 toastGroupDestination = new Vector3(-0.07f, 0.195f, 0);

	private Interactable breadSlice;

	public void OnDraggingOver(Interactable interactable)
	{
	}

	public void OnDragExit(Interactable interactable)
	{
	}

	/// <summary>
	/// Only a cooking ingredient whose ingredient type is bread is accepted, and only while isEmpty
	/// is true. Everything else returns false.
	/// </summary>
	public bool OnDragEndedOverThis(Interactable otherInteractable)
	{
		bool doesInteractableHaveToastableType = otherInteractable.InteractableType == InteractableType.COOKING_INGREDIENT;
		bool isIngredientBreadSlice = otherInteractable.GetComponent<InteractableIngredient>() != null &&
			otherInteractable.GetComponent<InteractableIngredient>().IngredientType == RecipeIngredients.BREAD;

		if (doesInteractableHaveToastableType)
		{
			if (isIngredientBreadSlice)
			{
				if (isEmpty)
				{
					isEmpty = false;
					breadSlice = otherInteractable;
					InsertToast();
					return true;
				}
			}
		}
		return false;
	}
	public void OnToastWasRemoved()
    {
		isEmpty = true;
    }
	void InsertToast()
	{
		// The busy flag, disabled gravity, disabled between-item collider and forced end of
		// dragging keep the slice still during its flight. The toaster's touch detector stays
		// hidden until the pop completes.
		breadSlice.SetBusy(true);
		breadSlice.Rigidbody.useGravity = false;
		breadSlice.BetweenInteractablesCollider.enabled = false;
		breadSlice.DragAndDrop.IsDragging = false;
		touchDetectorToaster.SetActive(false);
		breadSlice.View.transform.DOLocalRotate(new Vector3(-90, 0, 65), 0.5f).SetEase(Ease.InOutQuad);
		breadSlice.transform.DOMove(toastDestination, 0.5f).OnComplete(SetInCluster);
	}
	void SetInCluster()
	{
		breadSlice.InteractableCluster.SetParentCluster(toasterCluster);
		toasterCluster.CollectInteractableCluster(breadSlice.InteractableCluster, false);

		// The 0.5 s delays line up with the down-sound sequence started below.
		toasterButton.DOLocalMoveY(toastButtonDestinationY, 0.3f).SetDelay(0.5f);
		toastGroup.DOLocalMove(toastGroupDestination, 0.3f).SetDelay(0.5f);

		DG.Tweening.DOTween.Sequence().AppendInterval(0.5f).AppendCallback(PlayToasterDownSound);
		DG.Tweening.DOTween.Sequence().AppendInterval(1.0f).AppendCallback(StartSteam).
			AppendInterval(1.5f).AppendCallback(EndToasting);
	}
    void StartSteam() {
		steamParticles.Play();
    }
    void EndToasting() {
		PlayToasterUpSound();
		toasterButton.DOLocalMoveY(0f, 0.2f).SetEase(Ease.OutExpo);
		toastGroup.DOLocalMove(toastGroupPosition, 0.3f).SetEase(Ease.OutBack).OnComplete(ReleaseToastTouch);
	}

	// isolating the remove so the player can drag the toast after it has popped
	void ReleaseToastTouch() {
		// Clearing breadSlice does not make the toaster empty again; only OnToastWasRemoved resets
		// isEmpty.
		breadSlice.SetBusy(false);
		touchDetectorToaster.SetActive(true);
		steamParticles.Stop();
		breadSlice = null;
	}


	void PlayToasterDownSound()
    {
		GameManager.instance.soundKit.PlayClip(SceneSound.instance.ToasterDown,SoundKitChannel.SFX_CHANNEL);
	}
	void PlayToasterUpSound()
	{
		GameManager.instance.soundKit.PlayClip(SceneSound.instance.ToasterUp, SoundKitChannel.SFX_CHANNEL);
	}
	void Start()
	{
		toastDestination = transform.position + toastDestinationDelta;
		// In this class the touch detector is enabled only in ReleaseToastTouch, so it stays
		// hidden until a first toast has popped.
		touchDetectorToaster.SetActive(false);
	}
}

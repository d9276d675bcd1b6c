/*
 * Keeps an interactable in a storage receiver. StoreInPosition makes the item kinematic with a
 * trigger surface collider. Unless the item was stored at startup, it also tweens the item in 0.1
 * s to the store position plus PositionOnStored, with the stored scale and rotation.
 * ReleaseFromStoring notifies the receiver, moves the item 2 units toward the main camera, shifts
 * it by the receiver's z offset and restores physics. CanBeDragged refuses while the item is
 * stored behind a closed door.
 */
using UnityEngine;
using DG.Tweening;

public class InteractableStorable : MonoBehaviour {
	public bool IsStored { get; private set; }
	private Interactable interactable;
	public ReceiverStorable receiverOwner;
	private Door doorOwner;

	[Header("Transform values when stored")]
	public Vector3 PositionOnStored = Vector3.zero;
	public Vector3 RotationOnStored = Vector3.zero;
	public Vector3 ScaleOnStored = Vector3.one;
	public StorableSize Size = StorableSize.MEDIUM;
	public int OrderInReceiver = -1;

    private void Awake()
    {
		IsStored = false;
		interactable = GetComponent<Interactable>();
    }

	public bool CanBeDragged()
	{
		if (IsStored && doorOwner != null && !doorOwner.GetIfDoorOpen())
			return false;

		return true;
	}

    public void StoreInPosition(Vector3 storePosition, bool isStoredOnStart = false)
	{
		interactable.SetBusy(true);
		IsStored = true;
		interactable.Rigidbody.isKinematic = true;
		interactable.Rigidbody.velocity = Vector3.zero;
		interactable.SurfaceCollider.isTrigger = true;

		// Tweens on both transforms are killed so an earlier animation cannot pull the item away
		// from its slot.
		DOTween.Kill(transform);
		DOTween.Kill(interactable.View.transform);

		if (isStoredOnStart == false)
		{
			storePosition += PositionOnStored;

			transform.DOMove(storePosition, 0.1f).OnComplete(() =>
			{
				interactable.SetBusy(false);
			});

			interactable.View.transform.DOScale(ScaleOnStored, 0.1f);
			interactable.View.transform.DOLocalRotate(RotationOnStored, 0.1f);
		}
		else
		{
			interactable.SetBusy(false);
		}
	}

	public void ReleaseFromStoring()
	{
		// receiverOwner must already be set, since it is read here and then cleared.
		receiverOwner.OnReleasedStorable(interactable);

		Vector3 releasePos = Vector3.MoveTowards(transform.position, Camera.main.transform.position, 2);
		releasePos.z += receiverOwner.ReleasePositionInZ;

		receiverOwner = null;
		doorOwner = null;

		transform.position = releasePos;
		interactable.Rigidbody.isKinematic = false;
		interactable.SurfaceCollider.isTrigger = false;
		IsStored = false;
	}

	public void SetOwners(ReceiverStorable newReceiverOwner, Door newDoorOwner)
	{
		receiverOwner = newReceiverOwner;
		doorOwner = newDoorOwner;
	}
}

/*
 * Moves an interactable into and out of a ReceiverCluster. CollectInCluster freezes physics,
 * disables the colliders, reparents the item under the cluster's group and tweens it to the given
 * slot in 0.2 s. When that tween ends, the item stops being busy and may be hidden.
 * ReleaseFromCluster undoes the physics and collider changes, reparents the item to the current
 * room and hands the ongoing pointer drag to its touch collider. IsInCluster records which side
 * the item is on, and ReceiverCluster checks it to refuse collecting an item twice.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class InteractableCluster : MonoBehaviour {	
	public bool IsInCluster { get; private set; }
	public ReceiverCluster ParentCluster;
	public bool SetAsFirstSiblingWhenCollected = true;
	public bool HideAfterCollected;

	private Interactable interactable;
	private Tweener positionTweener;
	private Tweener scaleTweener;

    private void Awake()
    {
		interactable = GetComponent<Interactable>();
	}

	/// <summary>
	/// Does nothing when there is no parent cluster, and the cluster itself decides whether it has
	/// room.
	/// </summary>
	public void AddInteractableToCluster()
	{
		if (ParentCluster != null)
			ParentCluster.CollectInteractableCluster(this);
	}

	public void SetParentCluster(ReceiverCluster newParentCluster)
	{
		ParentCluster = newParentCluster;
	}

	public void CollectInCluster(Vector3 position, Vector3 rotation)
	{
		// The component is looked up again here in case Awake has not run yet.
		if (interactable == null)
			interactable = GetComponent<Interactable>();

		IsInCluster = true;
		interactable.SetBusy(true);
		interactable.Rigidbody.useGravity = false;
		interactable.Rigidbody.velocity = Vector3.zero;
		interactable.Rigidbody.isKinematic = true;
		interactable.SurfaceCollider.enabled = false;
		interactable.BetweenInteractablesTrigger.enabled = false;
		interactable.BetweenInteractablesTrigger.enabled = false;
		interactable.TouchCollider.enabled = false;

		// ParentCluster must be set at this point; the sibling order matters because the cluster
		// releases the last child of its group.
		interactable.transform.SetParent(ParentCluster.ClusterGroup);
		interactable.transform.localRotation = Quaternion.identity;

		if (SetAsFirstSiblingWhenCollected)
			interactable.transform.SetAsFirstSibling();

		if (positionTweener != null)
			positionTweener.Kill();

		if (scaleTweener != null)
			scaleTweener.Kill();

		// The rotation snaps at once while position and scale are tweened.
		interactable.View.transform.localRotation = Quaternion.Euler(rotation);
		positionTweener = interactable.transform.DOLocalMove(position, 0.2f).SetEase(Ease.InOutQuad).OnComplete(EndCollectMovement);
		scaleTweener = interactable.View.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.InOutQuad);
	}

	public void ReleaseFromCluster(PointerEventData eventData)
	{
		IsInCluster = false;
		if (positionTweener != null)
			positionTweener.Kill();
		interactable.SetBusy(false);
		interactable.Rigidbody.useGravity = false;
		interactable.Rigidbody.isKinematic = false;
		interactable.SurfaceCollider.enabled = true;
		interactable.BetweenInteractablesTrigger.enabled = true;
		interactable.BetweenInteractablesTrigger.enabled = true;
		interactable.TouchCollider.enabled = true;
		interactable.transform.SetParent(ZenraNia.Singleton<SceneController>.instance.GetActualRoom().transform);

		InteractableDragAndDrop.TransferTouch(eventData, interactable.TouchCollider.gameObject);
	}

	private void EndCollectMovement()
	{
		interactable.SetBusy(false);
		if (ParentCluster.HideMembers || HideAfterCollected)
			gameObject.SetActive(false);
	}
}

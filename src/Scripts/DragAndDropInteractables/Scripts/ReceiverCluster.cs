/*
 * Works as a container of InteractableCluster members set out in a row. At Start, every child of
 * ClusterGroup is collected without sound. A drop collects only items whose ParentCluster is this
 * receiver, and ReleaseInteractableCluster takes the last child of ClusterGroup, places it at
 * SpawnPoint or under the pointer and releases it. ActualClusterMembers counts the members and
 * sets each slot position. An optional IClusterEvents on the same object hears every collect and
 * release, and a closed OwnerDoor blocks drops here.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZenraNia;

public class ReceiverCluster : MonoBehaviour, IDragAndDropEvents {

    public Transform ClusterGroup;
    public Transform SpawnPoint;
    public float SeparationBetweenMembersInX;
    public float SeparationBetweenMembersInY;
    /// <summary>
    /// Zero means the cluster accepts nothing, not that it has no limit.
    /// </summary>
    public int MaxClusterMembers = 0;

    public Vector3 FirstMemberLocalPosition;
    public Vector3 MembersLocalRotation;
    public bool HideMembers = false;
    public bool IsCovered;

    public AudioClip OnCollectedInteractableClip;
    public AudioClip OnReleasedInteractableClip;

    public int ActualClusterMembers;

    public Door OwnerDoor;

    private IClusterEvents clusterEvents;

	public void OnDraggingOver(Interactable interactable) {
	}

	public void OnDragExit(Interactable interactable) {
	}

	public bool OnDragEndedOverThis(Interactable interactable)
	{
		if (OwnerDoor != null && !OwnerDoor.GetIfDoorOpen())
			return false;

		if (interactable.InteractableCluster != null && interactable.InteractableCluster.ParentCluster == this)
		{
			CollectInteractableCluster(interactable.InteractableCluster);
			return true;
		}

		return false;
	}

	public void ReleaseInteractableCluster(PointerEventData eventData)
	{
		if (ActualClusterMembers > 0)
		{
			if (OnReleasedInteractableClip != null)
				GameManager.instance.soundKit.PlayClip(OnReleasedInteractableClip, SoundKitChannel.SFX_CHANNEL);
			else
				GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnDrag, SoundKitChannel.SFX_CHANNEL);

			// The member released is the last child in ClusterGroup's hierarchy order, which need
			// not be the last one collected.
			Interactable interactableToRelease = ClusterGroup.GetChild(ClusterGroup.childCount - 1).GetComponent<Interactable>();
			if (HideMembers || interactableToRelease.InteractableCluster.HideAfterCollected)
				interactableToRelease.gameObject.SetActive(true);

			if (SpawnPoint != null)
			{
				interactableToRelease.transform.position = SpawnPoint.position;
			}
			else
			{
				// Without a spawn point, the item is placed on the pointer ray at the distance
				// from the camera to a point 7 units above the item.
				float depth = Vector3.Distance(new Vector3(interactableToRelease.transform.position.x, interactableToRelease.transform.position.y + 7, interactableToRelease.transform.position.z), Camera.main.transform.position);
				Ray ray = Camera.main.ScreenPointToRay(eventData.position);
				Vector3 worldPosition = ray.GetPoint(depth);
				interactableToRelease.transform.position = worldPosition;
			}

			if (interactableToRelease.InteractableCluster != null)
				interactableToRelease.InteractableCluster.ReleaseFromCluster(eventData);

			// The decrement lets the next collect reuse this slot: with 3 members, one release
			// leaves 2, and the next collect goes to slot index 2.
			ActualClusterMembers--;

			if (clusterEvents != null)
				clusterEvents.OnInteractableReleased(interactableToRelease);
		}
	}

	public void CollectInteractableCluster(InteractableCluster interactableCluster, bool isStart = false)
	{
		// Collects only when a limit is set, there is room, and the item is not already in a
		// cluster.
		if (MaxClusterMembers != 0 && ActualClusterMembers < MaxClusterMembers && !interactableCluster.IsInCluster)
		{
			if (OnCollectedInteractableClip != null && isStart == false)
				GameManager.instance.soundKit.PlayClip(OnCollectedInteractableClip, SoundKitChannel.SFX_CHANNEL);

			ActualClusterMembers++;
			// The offset grows with the member count: with an X separation of 0.5 and a third
			// member, x = first.x + 0.5 * 2 = first.x + 1.
			Vector3 position = FirstMemberLocalPosition + new Vector3(SeparationBetweenMembersInX * (ActualClusterMembers - 1), SeparationBetweenMembersInY * (ActualClusterMembers - 1), 0);

			// An item without a parent cluster adopts this receiver, so later drops send it back
			// here.
			if (interactableCluster.ParentCluster == null)
				interactableCluster.ParentCluster = this;
			interactableCluster.CollectInCluster(position, MembersLocalRotation);

			if (HideMembers)
				interactableCluster.gameObject.SetActive(false);

			if (clusterEvents != null)
				clusterEvents.OnInteractableCollected(interactableCluster.GetComponent<Interactable>());
		}
	}

    private void Start()
    {
        clusterEvents = GetComponent<IClusterEvents>();
        // isStart suppresses the collect sound for members placed in the scene, and every child of
        // the group needs an InteractableCluster.
        for (int i = 0; i < ClusterGroup.childCount; i++)
        {
            InteractableCluster interactableCluster = ClusterGroup.GetChild(i).GetComponent<InteractableCluster>();
            CollectInteractableCluster(interactableCluster, true);

            if (HideMembers)
                interactableCluster.gameObject.SetActive(false);
        }            
    }
}

/*
 * When the cluster collects an item, the holder's between-item collider and trigger are disabled
 * and the dish touch detector is swapped for the cluster one. Releasing the item reverses this,
 * empties the holder's container and clears the released item's parent cluster. Start puts the
 * detectors in their empty-dish state.
 */
using UnityEngine;
using DG.Tweening;

public class SandwichCluster : MonoBehaviour, IClusterEvents
{
    public Interactable Interactable;
	public GameObject TouchDetectorDish;
	public GameObject TouchDetectorCluster;

	public void OnInteractableCollected(Interactable otherInteractable) {
		Interactable.BetweenInteractablesCollider.enabled = false;
		Interactable.BetweenInteractablesTrigger.enabled = false;

		TouchDetectorCluster.SetActive(true);
		TouchDetectorDish.SetActive(false);
	}
	public void OnInteractableReleased(Interactable otherInteractable) {
		Interactable.interactableContainer.RemoveContent();
		Interactable.BetweenInteractablesCollider.enabled = true;
		Interactable.BetweenInteractablesTrigger.enabled = true;

		otherInteractable.InteractableCluster.ParentCluster = null;

		TouchDetectorCluster.SetActive(false);
		TouchDetectorDish.SetActive(true);
	}
	private void Start()
	{
		TouchDetectorCluster.SetActive(false);
		TouchDetectorDish.SetActive(true);
	}
}

/*
 * Disposes an interactable. An item with a cluster goes back to that cluster and is hidden if
 * configured, while other items die or die and respawn. After that, every IDisposeEvents component
 * on the object is notified.
 */
using UnityEngine;
using DG.Tweening;

public class InteractableDisposable : MonoBehaviour {

	private Interactable interactable;
	private InteractableCluster cluster;
	private InteractableDragAndDrop dragAndDrop;
	private IDisposeEvents[] disposeEvents;

	public bool RespawnAfterDispose = true;

	// Use this for initialization
	void Start () {
		interactable = GetComponent<Interactable>();
		cluster = GetComponent<InteractableCluster>();
		// Dispose relies on these lookups, so it must not be called before Start has run.
		disposeEvents = GetComponents<IDisposeEvents>();
	}

	public void Dispose()
	{
		if (cluster != null)
		{
			cluster.AddInteractableToCluster();

			if (cluster.HideAfterCollected)
				cluster.gameObject.SetActive(false);
		}
		else
		{
			if (RespawnAfterDispose)
				interactable.DieAndRespawn();
			else
				interactable.Die();
		}
		for (int i = 0; i < disposeEvents.Length; i++)
			disposeEvents[i].OnDispose();
	}
}

/*
 * Starting a drag on this object releases a member of the assigned ReceiverCluster, unless the
 * cluster's owner door is closed.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class DragAndDropFromCluster : MonoBehaviour, IBeginDragHandler, IDragHandler {
	public ReceiverCluster Cluster;
	public bool RestoreTouchAfterReleasting = true;

	private BoxCollider2D touchCollider;

	void IBeginDragHandler.OnBeginDrag (PointerEventData eventData) {
		if (Cluster.OwnerDoor != null && !Cluster.OwnerDoor.GetIfDoorOpen())
			return;
		
		// The touch object is hidden so the drag passes to the released item; a 0.3 s sequence
		// shows it again when restoring is on.
		touchCollider.gameObject.SetActive(false);
		Cluster.ReleaseInteractableCluster(eventData);
		if (RestoreTouchAfterReleasting)
		{
			Sequence seq = DOTween.Sequence();
			seq.AppendInterval(0.3f);
			seq.AppendCallback(() =>
			{
				touchCollider.gameObject.SetActive(true);
			});
		}
	}

	/// <summary>
	/// This is empty, but implementing IDragHandler is what makes Unity's EventSystem choose this
	/// object as the drag target, so that OnBeginDrag is called.
	/// </summary>
	void IDragHandler.OnDrag (PointerEventData eventData) {
	}

	// Use this for initialization
	void Start () {
		touchCollider = GetComponent<BoxCollider2D>();
	}
}

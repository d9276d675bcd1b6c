/*
 * Makes a puddle shrink while a mop is dragged over it, scaling it by 0.98 on each drag-over call
 * until x falls below 0.2, then zeroing it. Show grows it back to full size.
 */
using DG.Tweening;
using ZenraNia;
using UnityEngine;

public class BathroomPuddle : MonoBehaviour, IDragAndDropEvents
{
	public Transform PuddleView;

	public void OnDraggingOver (Interactable interactable)
	{
		if (interactable.InteractableType == InteractableType.BATHROOM_MOP) {
			PuddleView.localScale = PuddleView.localScale * 0.98f;
			// From full size this takes 80 calls, since 0.98^80 is about 0.199.
			if (PuddleView.localScale.x < 0.2f) {
				Hide ();
			}
		}
	}

	public void OnDragExit (Interactable interactable)
	{
	}

	public bool OnDragEndedOverThis (Interactable interactable)
	{
		return false;
	}

	public void Show ()
	{
		PuddleView.DOScale (Vector3.one, 0.3f);
	}

	void Hide ()
	{
		PuddleView.localScale = Vector3.zero;
	}

	// Use this for initialization
	void Start ()
	{
		PuddleView.localScale = Vector3.zero;
	}
}

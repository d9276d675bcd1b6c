/*
 * Routes pointer input on a touch area to CaptureCharacter. A drag start either releases the
 * captured character or reports a drag with nobody captured, and a click reports a tap.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CaptureCharacterTouch : MonoBehaviour, IBeginDragHandler, IDragHandler, IPointerClickHandler {
	public CaptureCharacter CaptureCharacter;

	private BoxCollider2D touchCollider;
		
	// dragging handling methods ===========================================================================================
	public void OnDrag (PointerEventData eventData) {

	}

	/// <summary>
	/// This is reached only because the empty OnDrag makes the object an IDragHandler, which
	/// Unity's event system requires of a drag target.
	/// </summary>
	public void OnBeginDrag (PointerEventData eventData) {
		if (CaptureCharacter.IsSomeoneCaptured == true) {
			CaptureCharacter.ReleaseCapturedCharacter (eventData);
		}
		else {
			CaptureCharacter.OnDragWithoudCapturedCharacter (eventData);
		}
	}

	public void OnPointerClick(PointerEventData eventData) {
		CaptureCharacter.OnTouchDetectorTap ();
	}

	private void Update() {
		// keep rotation
		if (touchCollider.enabled) {
			transform.rotation = Quaternion.identity;
		}
	}

	void Start () {
		touchCollider = GetComponent<BoxCollider2D> ();
	}
}

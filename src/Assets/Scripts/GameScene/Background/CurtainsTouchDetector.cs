/*
 * Turns horizontal drags on a curtain into world-space x deltas for Curtains. OnBeginDrag records
 * the starting x, and each OnDrag sends the change since the previous event to the left or right
 * curtain handler, then stores the new x.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CurtainsTouchDetector : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public Curtains curtains;

	public bool isLeftSide;
	public bool isRightSide;

	private float lastTouchX;

	void IBeginDragHandler.OnBeginDrag (PointerEventData eventData)
	{
		float z;

		// This is the depth from the camera to the pressed point, so ScreenToWorldPoint projects
		// the touch onto that plane.
		z = eventData.pointerPressRaycast.worldPosition.z - Camera.main.transform.position.z;

		Vector3 p = new Vector3(eventData.position.x, eventData.position.y, z);
		Vector3 w = Camera.main.ScreenToWorldPoint(p);

		lastTouchX = w.x;
	}

	void IEndDragHandler.OnEndDrag (PointerEventData eventData){}

	void IDragHandler.OnDrag (PointerEventData eventData)
	{
		float z;

		z = eventData.pointerPressRaycast.worldPosition.z - Camera.main.transform.position.z;

		Vector3 p = new Vector3(eventData.position.x, eventData.position.y, z);
		Vector3 w = Camera.main.ScreenToWorldPoint(p);

		if (isLeftSide)
		{
			curtains.OnLeftCurtainTouchDown(w.x - lastTouchX);
		}
		else if (isRightSide)
		{
			curtains.OnRightCurtainTouchDown(w.x - lastTouchX);
		}

		lastTouchX = w.x;
	}
}

/*
 * Forwards drag begin, drag and drag end events on this object to one bed and, when one is
 * assigned, to a second bed, so a single drag drives the bed-spread handlers of both.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class KidsBedTouchDetector : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public KidsBed bed;
	public KidsBed secondBed;

	void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
	{
		bed.OnBedSpreadTouchBegin(eventData);
		if (secondBed != null)
		{
			secondBed.OnBedSpreadTouchBegin(eventData);
		}
	}

	void IDragHandler.OnDrag(PointerEventData eventData)
	{
		bed.OnBedSpreadTouch(eventData);
		if (secondBed != null)
		{
			secondBed.OnBedSpreadTouch(eventData);
		}
	}

	void IEndDragHandler.OnEndDrag(PointerEventData eventData)
	{
		bed.OnBedSpreadTouchEnd(eventData);
		if (secondBed != null)
		{
			secondBed.OnBedSpreadTouchEnd(eventData);
		}
	}
}

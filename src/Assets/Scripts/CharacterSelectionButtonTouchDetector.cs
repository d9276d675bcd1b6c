/*
 * Forwards begin-drag, drag and end-drag pointer events on this UI object to the dock, tagging
 * each with the CharacterSelectionButton found on this object or a parent in Awake, so the dock
 * handles every button's drags in one place.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CharacterSelectionButtonTouchDetector : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public CharacterSelectionDock dock;

    private CharacterSelectionButton button;

    private void Awake()
    {
        this.button = base.GetComponentInParent<CharacterSelectionButton>();
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        this.dock.OnDragBeginOnButton(eventData, this.button);
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        this.dock.OnDragOnButton(eventData, this.button);
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        this.dock.OnDragEndOnButton(eventData, this.button);
    }
}

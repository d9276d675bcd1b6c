/*
 * Reacts to door state changes. Opening or closing the two wardrobe doors swaps the other collider
 * between its open and closed position and scale. The clothes' touch colliders are enabled only
 * while the doors are open. Start disables them so the clothes cannot be touched before the first
 * opening.
 */
using UnityEngine;
using DG.Tweening;

public class WardrobeDoors : MonoBehaviour, IDoorEvents
{

    public Transform OtherDoorColliderTransform;
    public Transform LeftDoorTransform;
    public Transform RightDoorTransform;
    public Vector3 ColliderPositionOpen;
    public Vector3 ColliderScaleOpen;
    public Vector3 ColliderPositionClosed;
    public Vector3 ColliderScaleClosed;

    public Clothes[] wardrobeClothes;

    private Door door;
    /// <summary>
    /// Closed doors rest at zero local rotation; the right door swings 5 degrees further than the
    /// left.
    /// </summary>
    private Vector3 leftDoorRotation = new Vector3(0, -90, 0);
    private Vector3 rightDoorRotation = new Vector3(0, -95, 0);

    public void OnDoorChanged (bool isDoorOpen)
    {
        if (isDoorOpen)
        {
            OtherDoorColliderTransform.localPosition = ColliderPositionOpen;
            OtherDoorColliderTransform.localScale = ColliderScaleOpen;

            LeftDoorTransform.DOLocalRotate(leftDoorRotation, 0.4f).SetEase(Ease.OutQuint);
            RightDoorTransform.DOLocalRotate(rightDoorRotation, 0.4f).SetEase(Ease.OutQuint);
        }
        else
        {
            LeftDoorTransform.DOLocalRotate(Vector3.zero, 0.3f).SetEase(Ease.InOutQuad);
            RightDoorTransform.DOLocalRotate(Vector3.zero, 0.3f).SetEase(Ease.InOutQuad);
            OtherDoorColliderTransform.localPosition = ColliderPositionClosed;
            OtherDoorColliderTransform.localScale = ColliderScaleClosed;
        }

        // Clothes become touchable on opening and untouchable on closing, matching the state Start
        // sets.
        for (int i = 0; i < wardrobeClothes.Length; i++)
        {
            wardrobeClothes[i].interactable.TouchCollider.enabled = isDoorOpen;
        }
    }

    private void OnEnable()
    {
        if (door == null)
        {
            door = GetComponent<Door>();
        }
    }

    private void Start()
    {
        for (int i = 0; i < wardrobeClothes.Length; i++)
        {
            wardrobeClothes[i].interactable.TouchCollider.enabled = false;
        }
    }


}

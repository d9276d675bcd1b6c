/*
 * Bed that takes one captured character and, if allowPlush is set, up to two plushes. When a
 * character is captured, each hand item is either seated as a plush, pushing out any plush already
 * on that side, or thrown off. Worn body items are thrown off too unless the character is a baby.
 * The sheet is then pulled down to 0.3 and the character marked lying. Dragging the sheet scales
 * it along z between 0.3 and 1, and lifting the finger above 0.95 with a character in bed puts it
 * to sleep. Plush slots stay in step with BedPlush through SetPlushInBed, OnPlushReleased and
 * SetStartingPlush.
 */
using UnityEngine;
using ZenraNia;
using DG.Tweening;
using UnityEngine.EventSystems;

public class KidsBed : MonoBehaviour, ICaptureCharacterEvents
{
    /// <summary>
    /// Seated plushes are parented here.
    /// </summary>
    public Transform BedView;
    public Transform BedSheet;
    public GameObject SleepingZZZ;

    [Header("Interactable Rejection")]
    public Vector3 rejectionDirection;
    /// <summary>
    /// Base push strength, multiplied by 20 when the rejected item is a character.
    /// </summary>
    public float rejectionForce;

    [Header("Allow Plush In Bed")]
    public bool allowPlush;

    private const float balanceAngle = 10;
    private const float balanceTime = 1;

    private Interactable characterInBed;
    private Interactable plushInBedLeftHand;
    /// <summary>
    /// Slot names match the "Left" and "Right" side strings sent to BedPlush.
    /// </summary>
    private Interactable plushInBedRightHand;

    private bool isBalancing;
    /// <summary>
    /// World-space y of the previous pointer sample. It is set when a touch begins and after each
    /// drag step, so each step adds only its own movement.
    /// </summary>
    private float lastTouchY;
    /// <summary>
    /// Mirrors the sheet's z scale for OnBedSpreadTouchEnd. It is set to 0.3 on capture and updated
    /// on every drag step.
    /// </summary>
    private float bedSpreadsScaleInZ = 1;

    public void OnCharacterCaptured(Interactable interactable)
    {
        if (interactable.InteractableCharacter.LeftHandInteractable != null)
        {
            // A plush is kept only when allowPlush is set. Otherwise, and for any non-plush item,
            // it goes to the else branch and is thrown off.
            if (interactable.InteractableCharacter.LeftHandInteractable.GetComponent<Interactable>().InteractableType == InteractableType.PLUSH && allowPlush)
            {
                // The plush already on this side is released and thrown off before the new one
                // takes the slot, so each side holds at most one.
                if (plushInBedLeftHand != null)
                {
                    plushInBedLeftHand.GetComponent<BedPlush>().ReleasePlush();
                    RejectInteractable(plushInBedLeftHand);

                    plushInBedLeftHand = null;
                }

                plushInBedLeftHand = interactable.InteractableCharacter.LeftHandInteractable.GetComponent<Interactable>();
                interactable.InteractableCharacter.LeftHandInteractable.ReleaseFromWearing(false);
                plushInBedLeftHand.GetComponent<BedPlush>().SetPlushInBed(BedView, this, "Left");
            }
            else
            {
                Interactable interactableToReject = interactable.InteractableCharacter.LeftHandInteractable.GetComponent<Interactable>();
                interactable.InteractableCharacter.LeftHandInteractable.ReleaseFromWearing(false);
                RejectInteractable(interactableToReject);
                // The view's rotation is reset after rejection, since a held or worn pose would
                // otherwise stay on the loose item.
                interactableToReject.View.transform.localRotation = Quaternion.identity;
            }
        }

        if (interactable.InteractableCharacter.RightHandInteractable != null)
        {
            if (interactable.InteractableCharacter.RightHandInteractable.GetComponent<Interactable>().InteractableType == InteractableType.PLUSH && allowPlush)
            {
                if (plushInBedRightHand != null)
                {
                    plushInBedRightHand.GetComponent<BedPlush>().ReleasePlush();
                    RejectInteractable(plushInBedRightHand);

                    plushInBedRightHand = null;
                }

                plushInBedRightHand = interactable.InteractableCharacter.RightHandInteractable.GetComponent<Interactable>();
                interactable.InteractableCharacter.RightHandInteractable.ReleaseFromWearing(false);
                plushInBedRightHand.GetComponent<BedPlush>().SetPlushInBed(BedView, this, "Right");
            }
            else
            {
                Interactable interactableToReject = interactable.InteractableCharacter.RightHandInteractable.GetComponent<Interactable>();
                interactable.InteractableCharacter.RightHandInteractable.ReleaseFromWearing(false);
                RejectInteractable(interactableToReject);
                interactableToReject.View.transform.localRotation = Quaternion.identity;
            }
        }

        // Babies keep their body item. For every other character type it is thrown off like a hand
        // item.
        if(interactable.InteractableCharacter.BodyInteractable != null && interactable.InteractableCharacter.CharacterType != CharacterType.Baby)
        {
            Interactable interactableToReject = interactable.InteractableCharacter.BodyInteractable.GetComponent<Interactable>();
            interactable.InteractableCharacter.BodyInteractable.ReleaseFromWearing(false);
            RejectInteractable(interactableToReject);
            interactableToReject.View.transform.localRotation = Quaternion.identity;
        }

        // Plush touch colliders are turned off while a character lies here, so taps reach the
        // character. OnCharacterReleased turns them back on.
        if(plushInBedLeftHand != null)
        {
            plushInBedLeftHand.TouchCollider.enabled = false;
        }

        if(plushInBedRightHand != null)
        {
            plushInBedRightHand.TouchCollider.enabled = false;
        }

        characterInBed = interactable;
        characterInBed.InteractableCharacter.isLying = true;

        // The sheet is pulled down to its lower clamp. The player must drag it above 0.95 before
        // the character sleeps.
        bedSpreadsScaleInZ = 0.3f;
        BedSheet.localScale = new Vector3(1, 1, 0.3f);
        SleepingZZZ.SetActive(false);
    }

    /// <summary>
    /// Works on characterInBed, which must have been set by an earlier OnCharacterCaptured; the
    /// parameter is not read.
    /// </summary>
    public void OnCharacterReleased(Interactable interactable)
    {
        characterInBed.InteractableCharacter.isLying = false;
        characterInBed.InteractableCharacter.isSleeping = false;
        characterInBed = null;

        if (plushInBedLeftHand != null)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(0.1f);
            // The callback runs 0.1 s later and reads the fields at that moment. The collider
            // comes back only if no new character was captured in between.
            sequence.AppendCallback(() => { plushInBedLeftHand.TouchCollider.enabled = characterInBed == null; });
        }

        if (plushInBedRightHand != null)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(0.1f);
            sequence.AppendCallback(() => { plushInBedRightHand.TouchCollider.enabled = characterInBed == null; });
        }

        SleepingZZZ.SetActive(false);
    }

    public void OnTouchDetectorTap(Interactable interactable)
    {

    }

    public void OnDragCharacterOver(Interactable interactable)
    {

    }

    public void OnDragCharacterExit(Interactable interactable)
    {

    }

    /// <summary>
    /// Fills the left slot first, then the right. A plush is still reported as handled (true) when
    /// both slots are full and it is thrown off instead. Anything that is not an accepted plush is
    /// thrown off and gives false. For example, a third plush is rejected but returns true.
    /// </summary>
    public bool OnOtherInteractableCaptured(Interactable interactable)
    {
        if (interactable.InteractableType == InteractableType.PLUSH && allowPlush)
        {
            if (plushInBedLeftHand == null)
            {
                plushInBedLeftHand = interactable;

                if (characterInBed != null)
                {
                    plushInBedLeftHand.TouchCollider.enabled = false;
                }

                plushInBedLeftHand.GetComponent<BedPlush>().SetPlushInBed(BedView, this, "Left");
            }
            else if (plushInBedRightHand == null)
            {
                plushInBedRightHand = interactable;

                if (characterInBed != null)
                {
                    plushInBedRightHand.TouchCollider.enabled = false;
                }

                plushInBedRightHand.GetComponent<BedPlush>().SetPlushInBed(BedView, this, "Right");
            }
            else
            {
                RejectInteractable(interactable);
            }

            return true;
        }
        else
        {
            RejectInteractable(interactable);
        }

        return false;
    }

    public void OnDragWithoutCapturedCharacter(Interactable interactable)
    {

    }

    public void OnBedSpreadTouchBegin(PointerEventData eventData)
    {
        // The depth from the camera to the pressed point is used as the z for ScreenToWorldPoint,
        // so pointer motion maps onto the sheet's plane.
        float distance = eventData.pointerPressRaycast.worldPosition.z - Camera.main.transform.position.z;
        Vector3 startMousePosition = new Vector3(eventData.position.x, eventData.position.y, distance);
        lastTouchY = Camera.main.ScreenToWorldPoint(startMousePosition).y;
    }

    /// <summary>
    /// Each drag step adds the pointer's world-y movement to the sheet's z scale. For example, a
    /// scale of 0.5 with the pointer moving up 0.2 units becomes 0.7, and a further 0.8 up is
    /// clamped to 1. Moving down shrinks it, but never below 0.3.
    /// </summary>
    public void OnBedSpreadTouch(PointerEventData eventData)
    {
        Vector3 newScale = BedSheet.localScale;
        float distance = eventData.pointerPressRaycast.worldPosition.z - Camera.main.transform.position.z;
        Vector3 currentMousePosition = new Vector3(eventData.position.x, eventData.position.y, distance);

        float delta = Camera.main.ScreenToWorldPoint(currentMousePosition).y - lastTouchY;

        newScale.z += delta;
        newScale.z = Mathf.Clamp(newScale.z, 0.3f, 1);

        BedSheet.localScale = newScale;
        bedSpreadsScaleInZ = newScale.z;

        lastTouchY = Camera.main.ScreenToWorldPoint(currentMousePosition).y;
    }

    public void OnBedSpreadTouchEnd(PointerEventData eventData)
    {
        if(characterInBed != null)
        {
            // Sleep needs a nearly full cover, above 0.95. Any lower release wakes the character
            // and hides the ZZZ.
            if(bedSpreadsScaleInZ > 0.95f)
            {
                characterInBed.InteractableCharacter.characterAnimation.ShowEyesSmile();
                characterInBed.InteractableCharacter.isSleeping = true;
                SleepingZZZ.SetActive(true);

                if(characterInBed.InteractableCharacter.CharacterType ==CharacterType.Cat)
                {
                    GameManager.instance.soundKit.PlayClip(SceneSound.instance.CatPurring, SoundKitChannel.VOICE_CHANNEL);
                }
                else
                {
                    GameManager.instance.soundKit.PlayClip(SceneSound.instance.CharacterSleeping, SoundKitChannel.VOICE_CHANNEL);
                }
            }
            else
            {
                characterInBed.InteractableCharacter.characterAnimation.ShowEyesNormal();
                characterInBed.InteractableCharacter.isSleeping = false;
                SleepingZZZ.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Called by BedPlush when a seated plush is dragged out; any other side string is ignored.
    /// </summary>
    public void OnPlushReleased(string side)
    {
        if(side == "Left")
        {
            plushInBedLeftHand = null;
        }
        else if(side == "Right")
        {
            plushInBedRightHand = null;
        }
    }

    /// <summary>
    /// Fills a slot without seating the plush; BedPlush.Start has already seated it.
    /// </summary>
    public void SetStartingPlush(string side, Interactable bedPlush)
    {
        if (side == "Left")
        {
            plushInBedLeftHand = bedPlush;
        }
        else if (side == "Right")
        {
            plushInBedRightHand = bedPlush;
        }
    }

    /// <summary>
    /// Pushes an item away along the opposite of its normalized local position, scaled per axis by
    /// rejectionDirection. For example, local (0.6, 0.8, 0) gives (-0.6, -0.8, 0). With
    /// rejectionDirection (1, -1, 0) that becomes (-0.6, 0.8, 0). With rejectionForce 10, an item
    /// is pushed with 10 and a character with 200.
    /// </summary>
    private void RejectInteractable(Interactable interactable)
    {
        Vector3 newRejectionDirection = -interactable.transform.localPosition.normalized;

        newRejectionDirection.x *= rejectionDirection.x;
        newRejectionDirection.y *= rejectionDirection.y;
        newRejectionDirection.z *= rejectionDirection.z;

        // Physics must be on before AddForce, since a kinematic rigidbody ignores forces.
        interactable.Rigidbody.isKinematic = false;
        interactable.Rigidbody.useGravity = true;
        interactable.BetweenInteractablesCollider.gameObject.SetActive(true);
        interactable.SurfaceCollider.isTrigger = false;

        float force = rejectionForce;

        if(interactable.InteractableCharacter != null)
        {
            force *= 20;
        }

        interactable.Rigidbody.AddForce(newRejectionDirection * force);
    }

    private void Start()
    {
        // The ZZZ starts hidden and is shown only when a covered character falls asleep.
        SleepingZZZ.SetActive(false);
    }
}

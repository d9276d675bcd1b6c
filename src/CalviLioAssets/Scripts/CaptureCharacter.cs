/*
 * Acts as a drop target that holds one character at a time. A character dropped on it is parented
 * to an anchor, posed, frozen and made untouchable, and TouchDetector is enabled in its place
 * until release. Drag callbacks first filter by the CharacterType bit mask and by
 * IsSomeoneCaptured, then report to an optional ICaptureCharacterEvents taken from the same
 * GameObject. OnDragEndedOverThis and ReleaseCapturedCharacter work as a pair: most settings
 * changed on capture are reset on release. characterCaptured and IsSomeoneCaptured are the state
 * the two share.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using ZenraNia;

/// <summary>
/// Classe de captura de personagem
/// </summary>

public class CaptureCharacter : MonoBehaviour, IDragAndDropEvents {

    /// <summary>
    /// Stays disabled from Start until a capture and is disabled again on release, so it only takes
    /// touches while a character is held.
    /// </summary>
    [Header("Touch detector for releasing when is captured")]
    public BoxCollider2D TouchDetector;

    [Header("Parent Transform when captured")]
    public Transform ParentAnchorWhenCaptured;

    /// <summary>
    /// Per-type local offsets under ParentAnchorWhenCaptured. The rotations are Euler angles
    /// applied either to the character root or to its View, depending on IgnoreViewRotation.
    /// </summary>
    [Header("Transform values when captured")]
    public Vector3 AdultPositionWhenCaptured;
    public Vector3 AdultRotationWhenCaptured;

    [Space(10)]
    public Vector3 KidPositionWhenCaptured;
    public Vector3 KidRotationWhenCaptured;

    [Space(10)]
    public Vector3 BabyPositionWhenCaptured;
    public Vector3 BabyRotationWhenCaptured;

    [Space(10)]
    public Vector3 CatPositionWhenCaptured;
    public Vector3 CatRotationWhenCaptured;

    [Header("Rotation behaviour when captured")]
    public Transform RotationAnchor;
    public bool IgnoreViewRotation;

    /// <summary>
    /// On capture, the eyes follow the first true flag in the order normal, smile, surprise.
    /// CharacterEyesSmileVisible defaults to true, so smile wins unless normal is set.
    /// </summary>
    [Space(10f)]
    public bool CharacterEyesNormalVisible = false;
    public bool CharacterEyesSurpriseVisible = false;

    /// <summary>
    /// Copied into the character's CanCatchInteractables on capture. Release sets that value back
    /// to true whatever it was here.
    /// </summary>
    [Header("Allow Captured Character to Catch Interactables")]
    public bool AllowCharacterCatch = false;

    private Interactable characterCaptured;
    private ICaptureCharacterEvents characterEvents;

    /// <summary>
    /// Working copies of the per-type settings picked on the latest capture. They keep their
    /// previous values when a character matches none of the four type branches.
    /// </summary>
    private Vector3 characterPositionWhenCaptured;
    private Vector3 characterRotationWhenCaptured;
    private CharacterAnimation characterAnimationWhenCaptured;

    [Header("Character pose when captured")]
    public CharacterAnimation AdultAnimationWhenCaptured = CharacterAnimation.SIT_DOWN;
    public CharacterAnimation KidAnimationWhenCaptured = CharacterAnimation.SIT_DOWN;
    public CharacterAnimation BabyAnimationWhenCaptured = CharacterAnimation.SIT_DOWN;
    public CharacterAnimation CatAnimationWhenCaptured = CharacterAnimation.SIT_DOWN;

    public bool CharacterEyesSmileVisible = true;
    public bool CharacterMouthVisible = true;

    /// <summary>
    /// Used as a bit mask: a character is accepted when its type shares at least one bit with this
    /// value.
    /// </summary>
    [Header("Capture Only a Type of Character")]
    public CharacterType CharacterType = CharacterType.Any;

    /// <summary>
    /// True from a successful capture until ReleaseCapturedCharacter. While true, every other
    /// dragged character is refused for capture and only reaches OnOtherInteractableCaptured.
    /// </summary>
    public bool IsSomeoneCaptured { get; private set; }

    /// <summary>
    /// Reports a capturable character hovering here to the listener. Nothing is reported while the
    /// spot is occupied, when the type shares no bit with the filter, or for non-characters.
    /// </summary>
    public void OnDraggingOver(Interactable interactable)
    {
        bool canCapture = interactable.InteractableCharacter != null
            && (interactable.InteractableCharacter.CharacterType & CharacterType) > 0;

        if (interactable.InteractableCharacter != null)
        {
            if (!IsSomeoneCaptured)
            {
                if (canCapture && characterEvents != null)
                {
                    characterEvents.OnDragCharacterOver(interactable);
                }
            }
        }

    }

    public void OnDragExit(Interactable interactable)
    {
        bool canCapture = interactable.InteractableCharacter != null
           && (interactable.InteractableCharacter.CharacterType & CharacterType) > 0;

        if (interactable.InteractableCharacter != null)
        {
            if (!IsSomeoneCaptured)
            {
                if (canCapture && characterEvents != null)
                {
                    characterEvents.OnDragCharacterExit(interactable);
                }
            }
        }

    }

    /// <summary>
    /// Undoes a capture and returns the character to the current room as a free, non-kinematic
    /// body, then clears the captor link and the captured state.
    /// </summary>
    public void ReleaseCapturedCharacter(PointerEventData eventData = null)
    {

        characterCaptured.BetweenInteractablesCollider.enabled = true;
        characterCaptured.InteractableCharacter.IsCaptured = false;


        // Pose changes are allowed again before IDLE is requested. The mouth is hidden whatever
        // CharacterMouthVisible showed during capture.
        characterCaptured.InteractableCharacter.characterAnimation.AllowPoseChange = true;
        characterCaptured.InteractableCharacter.characterAnimation.ShowAnimation(CharacterAnimation.IDLE);
        characterCaptured.InteractableCharacter.characterAnimation.ShowEyesNormal();
        characterCaptured.InteractableCharacter.characterAnimation.SetMouthVisible(false);
        characterCaptured.InteractableCharacter.CanCatchInteractables = true;

        // Capture disabled all four body-part detectors. Only those whose slot currently holds an
        // interactable are turned back on.
        if (characterCaptured.InteractableCharacter.LeftHandInteractable != null)
        {
            characterCaptured.InteractableCharacter.LeftHandTouchDetector.enabled = true;
        }

        if (characterCaptured.InteractableCharacter.RightHandInteractable != null)
        {
            characterCaptured.InteractableCharacter.RightHandTouchDetector.enabled = true;
        }

        if (characterCaptured.InteractableCharacter.HeadInteractable != null)
        {
            characterCaptured.InteractableCharacter.HeadTouchDetector.enabled = true;
        }

        if (characterCaptured.InteractableCharacter.BodyInteractable != null)
        {
            characterCaptured.InteractableCharacter.BodyTouchDetector.enabled = true;
        }

        // Gravity stays off on release; the body only leaves kinematic mode.
        characterCaptured.Rigidbody.useGravity = false;
        characterCaptured.Rigidbody.isKinematic = false;
        // The character leaves the anchor for the room SceneController reports as current, keeping
        // its world position.
        characterCaptured.transform.SetParent(Singleton<SceneController>.instance.GetActualRoom().transform);

        // Both rotation targets are reset because capture may have rotated either the root or the
        // View.
        characterCaptured.transform.localRotation = Quaternion.identity;

        characterCaptured.View.transform.localPosition = Vector3.zero;
        characterCaptured.View.transform.localRotation = Quaternion.identity;

        // Swaps touch handling back: the capture detector goes off and the character's own touch
        // collider takes touches again.
        TouchDetector.enabled = false;
        characterCaptured.TouchCollider.enabled = true;

        // When pointer data is passed, it is handed with the character's touch collider object to
        // InteractableDragAndDrop.TransferTouch.
        if (eventData != null)
        {
            InteractableDragAndDrop.TransferTouch(eventData, characterCaptured.TouchCollider.gameObject);
        }

        // Listeners run before the captor link and characterCaptured are cleared, so
        // IsSomeoneCaptured still reads true during the callback.
        if (characterEvents != null)
        {
            characterEvents.OnCharacterReleased(characterCaptured);
        }

        characterCaptured.InteractableCharacter.SetCaptor(null);
        characterCaptured = null;

        IsSomeoneCaptured = false;
    }

    public void OnDragWithoudCapturedCharacter(PointerEventData eventData)
    {

    }

    /// <summary>
    /// Returns true when the drop was consumed, either by capturing the character or by the
    /// listener accepting the interactable. Returns false otherwise.
    /// </summary>
    public bool OnDragEndedOverThis(Interactable interactable)
    {
        bool canCapture = interactable.InteractableCharacter != null
            && (interactable.InteractableCharacter.CharacterType & CharacterType) > 0;

        if (interactable.InteractableCharacter != null)
        {
            if (!IsSomeoneCaptured)
            {
                if (canCapture)
                {

                    Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.OnCharacterCaptured, SoundKitChannel.SFX_CHANNEL);

                    // The character's colliders go off, so it no longer meets other interactables
                    // or takes touches while seated; TouchDetector takes over tapping.
                    interactable.BetweenInteractablesCollider.enabled = false;
                    interactable.TouchCollider.enabled = false;
                    TouchDetector.enabled = true;
                    IsSomeoneCaptured = true;

                    characterCaptured = interactable;
                    characterCaptured.InteractableCharacter.CanCatchInteractables = AllowCharacterCatch;
                    characterCaptured.InteractableCharacter.IsCaptured = true;


                    // Adult and kid are tested as masks and baby and cat by exact equality, in
                    // this order. A type carrying both adult and kid bits gets the adult values.
                    if ((interactable.InteractableCharacter.CharacterType & CharacterType.Any_Adult) > 0)
                    {

                        characterPositionWhenCaptured = AdultPositionWhenCaptured;
                        characterRotationWhenCaptured = AdultRotationWhenCaptured;
                        characterAnimationWhenCaptured = AdultAnimationWhenCaptured;

                    }
                    else if ((interactable.InteractableCharacter.CharacterType & CharacterType.Any_Kid) > 0)
                    {

                        characterPositionWhenCaptured = KidPositionWhenCaptured;
                        characterRotationWhenCaptured = KidRotationWhenCaptured;
                        characterAnimationWhenCaptured = KidAnimationWhenCaptured;


                    }
                    else if (interactable.InteractableCharacter.CharacterType == CharacterType.Baby)
                    {

                        characterPositionWhenCaptured = BabyPositionWhenCaptured;
                        characterRotationWhenCaptured = BabyRotationWhenCaptured;
                        characterAnimationWhenCaptured = BabyAnimationWhenCaptured;

                    }
                    else if (interactable.InteractableCharacter.CharacterType == CharacterType.Cat)
                    {

                        characterPositionWhenCaptured = CatPositionWhenCaptured;
                        characterRotationWhenCaptured = CatRotationWhenCaptured;
                        characterAnimationWhenCaptured = CatAnimationWhenCaptured;

                    }

                    // AllowPoseChange is cleared before the capture pose is played.
                    // ReleaseCapturedCharacter sets it back.
                    interactable.InteractableCharacter.characterAnimation.AllowPoseChange = false;
                    interactable.InteractableCharacter.characterAnimation.ShowAnimation(characterAnimationWhenCaptured);
                    interactable.InteractableCharacter.characterAnimation.SetMouthVisible(CharacterMouthVisible);


                    // If all three eye flags are false, the eyes stay as the animation change left
                    // them.
                    if (CharacterEyesNormalVisible)
                    {
                        interactable.InteractableCharacter.characterAnimation.ShowEyesNormal();
                    }
                    else if (CharacterEyesSmileVisible)
                    {
                        interactable.InteractableCharacter.characterAnimation.ShowEyesSmile();
                    }
                    else if (CharacterEyesSurpriseVisible)
                    {
                        interactable.InteractableCharacter.characterAnimation.ShowEyesSurprise();
                    }


                    // Kinematic with zero velocity keeps the body fixed at the anchor instead of
                    // falling or drifting away.
                    interactable.Rigidbody.useGravity = false;
                    interactable.Rigidbody.velocity = Vector3.zero;
                    interactable.Rigidbody.isKinematic = true;


                    characterCaptured.InteractableCharacter.LeftHandTouchDetector.enabled = false;
                    characterCaptured.InteractableCharacter.RightHandTouchDetector.enabled = false;
                    characterCaptured.InteractableCharacter.HeadTouchDetector.enabled = false;
                    characterCaptured.InteractableCharacter.BodyTouchDetector.enabled = false;



                    interactable.transform.SetParent(ParentAnchorWhenCaptured);

                    interactable.transform.localPosition = characterPositionWhenCaptured;

                    // With IgnoreViewRotation, the root transform turns and the View keeps its own
                    // rotation. Otherwise the View turns, offset by RotationAnchor's world Euler
                    // angles when set. Example: an anchor at (0, 90, 0) plus a capture rotation of
                    // (0, 0, 15) gives the View a local Euler rotation of (0, 90, 15).
                    if (IgnoreViewRotation)
                    {
                        interactable.transform.localRotation = Quaternion.Euler(characterRotationWhenCaptured);
                    }
                    else
                    {
                        if (RotationAnchor != null)
                        {
                            interactable.View.transform.localRotation = Quaternion.Euler(RotationAnchor.transform.rotation.eulerAngles + characterRotationWhenCaptured);
                        }
                        else
                        {
                            interactable.View.transform.localRotation = Quaternion.Euler(characterRotationWhenCaptured);
                        }
                    }


                    if (characterEvents != null)
                    {
                        characterEvents.OnCharacterCaptured(interactable);
                    }

                    // The character records this spot as its captor. ReleaseCapturedCharacter
                    // clears it with null.
                    characterCaptured.InteractableCharacter.SetCaptor(this);

                    return true;

                }
            }
        }

        // Reached for non-characters and for refused characters, so the listener can still accept
        // the drop.
        if (characterEvents != null)
        {
            if (characterEvents.OnOtherInteractableCaptured(interactable))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Forwards taps on TouchDetector to the listener together with the held character.
    /// </summary>
    public void OnTouchDetectorTap()
    {
        if (characterEvents != null)
        {
            characterEvents.OnTouchDetectorTap(characterCaptured);
        }
    }

    /// <summary>
    /// TouchDetector starts disabled. The listener is optional, so every use of characterEvents is
    /// null-checked.
    /// </summary>
    void Start()
    {
        TouchDetector.enabled = false;
        characterEvents = GetComponent<ICaptureCharacterEvents>();


    }

}

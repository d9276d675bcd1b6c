/*
 * Represents one character in a room: it holds four wearable slots (left hand, right hand, head
 * and body), and each slot has a pivot, a 2D touch detector and a 3D receiver collider.
 * OnDragInteractable fills a slot and hands the wearable its pivot through
 * InteractableWearable.OnWearing. That wearable's ReleaseFromWearing calls back OnReleasedWearable
 * to empty the slot again. Moving the character into the selection dock first records its local
 * transform and captor with SaveCharacterTransformValues. RestoreCharacterFromDock later puts the
 * character back into the current room with those values. A wet state, shown by a particle object,
 * is set after a drag that involved the shower, and it is cleared on docking or on a room move.
 */
using UnityEngine;
using ZenraNia;

public class Character : MonoBehaviour
{
    /// <summary>
    /// Selects the pickup voice clip in PlayNormalSound, and for Baby it makes body wearables
    /// attach to HeadPivot instead of BodyPivot.
    /// </summary>
    public CharacterType CharacterType;
    public OutfitType characterOutfit;

    public Transform HeadPivot;
    public Transform LeftHandPivot;
    public Transform RightHandPivot;
    public Transform BodyPivot;
    public Transform mouthPivot;

    /// <summary>
    /// Start turns these detectors off, and afterwards each one is on only while its matching slot
    /// holds a wearable.
    /// </summary>
    public BoxCollider2D LeftHandTouchDetector;
    public BoxCollider2D RightHandTouchDetector;
    public BoxCollider2D HeadTouchDetector;
    public BoxCollider2D BodyTouchDetector;

    public bool IsCaptured;
    public bool CanCatchInteractables = true;

    [HideInInspector]
    public CharacterSelectionButton selectionButton;

    [HideInInspector]
    public bool isSleeping;
    [HideInInspector]
    public bool isLying;
    [HideInInspector]
    public bool isSitting;
    [HideInInspector]
    public bool isWearingGuitar;
    public CharacterAnimationsBase characterAnimation { get; private set; }

    /// <summary>
    /// Filled by OnDragInteractable and set back to null by OnReleasedWearable, so a non-null value
    /// means that body part is currently wearing something.
    /// </summary>
    public InteractableWearable LeftHandInteractable;
    public InteractableWearable RightHandInteractable;
    public InteractableWearable HeadInteractable;
    public InteractableWearable BodyInteractable;
    public int ActualRoomNumber = 0;

    /// <summary>
    /// Switched together by SetReceiversState: off while the character sits in the dock, on again
    /// when it is restored.
    /// </summary>
    public BoxCollider LeftArmReceiver;
    public BoxCollider RightArmReceiver;
    public BoxCollider HeadReceiver;
    public BoxCollider BodyReceiver;

    public bool HasBeenInShower;
    public GameObject WetParticles;

    private InteractableWearable[] storedWearables = new InteractableWearable[4];

    /// <summary>
    /// Local transform recorded by SaveCharacterTransformValues and reapplied on restore; if
    /// nothing was ever saved, the defaults are zero position, zero rotation and unit scale.
    /// </summary>
    private Vector3 characterPosition = Vector3.zero;
    private Vector3 characterRotation = Vector3.zero;
    private Vector3 characterScale = Vector3.one;

    /// <summary>
    /// Set through SetCaptor; docking and room moves ask it to release the character.
    /// </summary>
    private CaptureCharacter characterCaptor = null;

    private Interactable interactable;

    [HideInInspector]
    public bool isCharacterInDock = false;
    /// <summary>
    /// Captor copied at save time; RestoreCharacterFromDock gives the character back to it through
    /// OnDragEndedOverThis and then clears it, so the handback happens at most once.
    /// </summary>
    private CaptureCharacter oldCharacterCaptor;

    public bool IsWet = false;

    /// <summary>
    /// Touch detectors go off while the character is held, even when the new captor is null.
    /// </summary>
    public void SetCaptor(CaptureCharacter newCharacterCaptor)
    {
        SetTouchDetectorsState(false);
        characterCaptor = newCharacterCaptor;
    }

    private void Awake()
    {
        // Both components are read from the same GameObject; the dock methods depend on
        // interactable being cached here.
        interactable = GetComponent<Interactable>();
        characterAnimation = GetComponent<CharacterAnimationsBase>();
    }

    private void Start()
    {
        LeftHandTouchDetector.enabled = false;
        RightHandTouchDetector.enabled = false;
        HeadTouchDetector.enabled = false;
        BodyTouchDetector.enabled = false;
    }

    public void RestoreCharacterFromDock()
    {
        // Does nothing unless the character is docked, so RoomController.OnRoomEntered can call it
        // for every character in the room.
        if (isCharacterInDock)
        {
            // The saved values are local coordinates, so the parent has to be set before they are
            // applied.
            interactable.transform.SetParent(SceneController.instance.GetActualRoom().transform);
            SetReceiversState(true);
            interactable.transform.localPosition = characterPosition;
            interactable.transform.localRotation = Quaternion.Euler(characterRotation);
            interactable.transform.localScale = characterScale;

            interactable.TouchCollider.enabled = true;
            interactable.SurfaceCollider.enabled = true;

            if (oldCharacterCaptor != null)
            {
                oldCharacterCaptor.OnDragEndedOverThis(interactable);
                oldCharacterCaptor = null;
            }
            isCharacterInDock = false;
        }
    }

    /// <summary>
    /// Resets only scale and rotation and clears the dock flag; position, parent and receivers are
    /// left to the caller.
    /// </summary>
    public void OnCharacterPulledFromDock()
    {
        interactable.transform.localScale = characterScale;
        interactable.transform.localRotation = Quaternion.identity;

        interactable.SurfaceCollider.enabled = true;
        interactable.TouchCollider.enabled = true;
        isCharacterInDock = false;
    }

    public void SaveCharacterTransformValues()
    {
        // Skipped while docked, so that calling it again does not overwrite the room values with
        // the zeroed dock-local transform.
        if(!isCharacterInDock)
        {
            characterPosition = interactable.transform.localPosition;
            characterRotation = interactable.transform.localRotation.eulerAngles;
            characterScale = interactable.transform.localScale;
            oldCharacterCaptor = characterCaptor;
        }
    }

    public void SetCharacterInSelectionBar()
    {
        // Runs before the captor releases the character, so the current captor and transform are
        // recorded first.
        SaveCharacterTransformValues();

        if(characterCaptor != null)
            characterCaptor.ReleaseCapturedCharacter(null);

        // Set after saving, because the save is skipped whenever this flag is true.
        isCharacterInDock = true;

        // With gravity off, the character does not fall out of the selection button's view.
        interactable.Rigidbody.useGravity = false;
        interactable.Rigidbody.isKinematic = true;
        interactable.Rigidbody.isKinematic = false;

        interactable.SurfaceCollider.enabled = false;
        SetTouchDetectorsState(false);

        SetReceiversState(false);

        interactable.TouchCollider.enabled = false;

        // Docking always clears the wet state.
        SetDry();

        characterAnimation.ShowAnimation(CharacterAnimation.IDLE);

        // Zeroing the local transform puts the character at the origin of the button's view with
        // unit scale.
        interactable.transform.SetParent(selectionButton.view.transform);
        interactable.transform.localPosition = Vector3.zero;
        interactable.transform.localRotation = Quaternion.Euler(Vector3.zero);
        interactable.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Each detector is enabled only if the flag is true and its slot is filled; for example,
    /// passing true with only HeadInteractable set enables HeadTouchDetector alone.
    /// </summary>
    public void SetTouchDetectorsState(bool isEnabled)
    {
        LeftHandTouchDetector.enabled = isEnabled && LeftHandInteractable !=null;
        RightHandTouchDetector.enabled = isEnabled && RightHandInteractable != null;
        HeadTouchDetector.enabled = isEnabled && HeadInteractable != null;
        BodyTouchDetector.enabled = isEnabled && BodyInteractable != null;
    }

    /// <summary>
    /// Unlike the touch detectors, all four receivers follow the flag without checking slot
    /// occupancy.
    /// </summary>
    public void SetReceiversState(bool isEnabled)
    {
        LeftArmReceiver.enabled = isEnabled;
        RightArmReceiver.enabled = isEnabled;
        BodyReceiver.enabled = isEnabled;
        HeadReceiver.enabled = isEnabled;
    }


    /// <summary>
    /// Plays the voice clip for this character type on the voice channel; any type without a case
    /// plays nothing.
    /// </summary>
    public void PlayNormalSound()
    {
        switch (CharacterType)
        {
            case CharacterType.Adult_Male:
                GameManager.instance.soundKit.PlayClip(SceneSound.instance.FatherPickup, SoundKitChannel.VOICE_CHANNEL);
                break;
            case CharacterType.Adult_Female:
                GameManager.instance.soundKit.PlayClip(SceneSound.instance.MotherPickup, SoundKitChannel.VOICE_CHANNEL);
                break;
            case CharacterType.Kid_Male:
                GameManager.instance.soundKit.PlayClip(SceneSound.instance.SonPickup, SoundKitChannel.VOICE_CHANNEL);
                break;
            case CharacterType.Kid_Female:
                GameManager.instance.soundKit.PlayClip(SceneSound.instance.DaughterPickup, SoundKitChannel.VOICE_CHANNEL);
                break;
            case CharacterType.Baby:
                GameManager.instance.soundKit.PlayClip(SceneSound.instance.BabyPickup, SoundKitChannel.VOICE_CHANNEL);
                break;
            case CharacterType.Cat:
                GameManager.instance.soundKit.PlayClip(SceneSound.instance.CatPickup, SoundKitChannel.VOICE_CHANNEL);
                break;
        }
    }

    /// <summary>
    /// Releases any captor, moves the character between the rooms' character lists, then clears the
    /// wet state.
    /// </summary>
    public void MoveToNewRoom(int newRoom)
    {
        if (characterCaptor != null)
            characterCaptor.ReleaseCapturedCharacter(null);

        SceneController scene = SceneController.instance;

        // The old room is looked up through ActualRoomNumber, so this has to run before that field
        // is overwritten below.
        scene.GetRoom(ActualRoomNumber).OnCharacterLeft(this);
        // OnCharacterJoined reparents the character and sets ActualRoomNumber to that room's
        // number; the next line then sets it to newRoom.
        scene.GetActualRoom().OnCharacterJoined(this);
        ActualRoomNumber = newRoom;
        SetDry();
    }

    /// <summary>
    /// Each occupied slot's ReleaseFromWearing calls back OnReleasedWearable, which nulls that slot
    /// field; withForce is passed through to push the item away.
    /// </summary>
    public void ReleaseWearables(bool withForce=false)
    {
        if (LeftHandInteractable != null)
        {
            LeftHandInteractable.ReleaseFromWearing(withForce);
        }

        if (RightHandInteractable != null)
        {
            RightHandInteractable.ReleaseFromWearing(withForce);
        }
        if (HeadInteractable != null)
        {
            HeadInteractable.ReleaseFromWearing(withForce);
        }
        if (BodyInteractable != null)
        {
            BodyInteractable.ReleaseFromWearing(withForce);
        }

    }
    /// <summary>
    /// Callback from InteractableWearable.ReleaseFromWearing that empties the slot and turns off
    /// its detector; NONE changes nothing.
    /// </summary>
    public void OnReleasedWearable(CharacterBodyPart bodyPart)
    {
		
        switch (bodyPart)
        {
            case CharacterBodyPart.LEFTARM:
                LeftHandInteractable = null;
                LeftHandTouchDetector.enabled = false;
                break;

            case CharacterBodyPart.RIGHTARM:
                RightHandInteractable = null;
                RightHandTouchDetector.enabled = false;
                break;

            case CharacterBodyPart.HEAD:
                HeadInteractable = null;
                HeadTouchDetector.enabled = false;
	            
                break;

            case CharacterBodyPart.BODY:
                BodyInteractable = null;
                BodyTouchDetector.enabled = false;
                break;

            case CharacterBodyPart.NONE:
                break;
        }
    }

    /// <summary>
    /// Acts only when the dropped interactable carries a wearable; any item already in the target
    /// slot is pushed off with force before the new one is stored and told to attach.
    /// </summary>
    public void OnDragInteractable(Interactable interactable, CharacterBodyPart bodyPart)
    {

        Transform idealTrans = null;
        if (interactable.InteractableWearable != null)
        {


            switch (bodyPart)
            {
                case CharacterBodyPart.LEFTARM:

                    // ReleaseFromWearing already empties the slot through OnReleasedWearable; the
                    // explicit null below leaves the slot empty before it is reassigned.
                    if (LeftHandInteractable != null)
                    {
                        LeftHandInteractable.ReleaseFromWearing(true);
                        LeftHandInteractable = null;
                    }
                    idealTrans = LeftHandPivot;
                    LeftHandInteractable = interactable.InteractableWearable;
                    LeftHandTouchDetector.enabled = true;
                    break;

                case CharacterBodyPart.RIGHTARM:

                    if (RightHandInteractable != null)
                    {
                        RightHandInteractable.ReleaseFromWearing(true);
                        RightHandInteractable = null;
                    }
                    idealTrans = RightHandPivot;
                    RightHandInteractable = interactable.InteractableWearable;
                    RightHandTouchDetector.enabled = true;
                    break;

                case CharacterBodyPart.HEAD:

                    if (HeadInteractable != null)
                    {
                        HeadInteractable.ReleaseFromWearing(true);
                        HeadInteractable = null;
                    }
                    idealTrans = HeadPivot;
                    HeadInteractable = interactable.InteractableWearable;
                    HeadTouchDetector.enabled = true;
                    break;

                case CharacterBodyPart.BODY:

                    if (BodyInteractable != null)
                    {
                        BodyInteractable.ReleaseFromWearing(true);
                        BodyInteractable=null;
                    }
                    // A baby's body wearable is attached at the head pivot.
                    if (CharacterType == CharacterType.Baby)
                        idealTrans = HeadPivot;
                    else 
                    idealTrans = BodyPivot;

                    BodyInteractable = interactable.InteractableWearable;
                    BodyTouchDetector.enabled = true;
                    break;
            }

            // OnWearing receives the pivot chosen above and reparents the wearable onto it.
            interactable.InteractableWearable.OnWearing(this, idealTrans, bodyPart);
        }
    }

    /// <summary>
    /// The IsWet flag and the particle object are always switched together by SetWet and SetDry.
    /// </summary>
    public void SetWet()
    {
        IsWet = true;
        WetParticles.SetActive(true);
    }

    public void SetDry()
    {
        IsWet = false;
        WetParticles.SetActive(false);
    }

    /// <summary>
    /// The character becomes wet only if HasBeenInShower was set and the current room number is 5;
    /// the flag is cleared after every drag, so each drag has to set it again.
    /// </summary>
    public void OnDragFinished()
    {
        if (HasBeenInShower && SceneController.instance.GetActualRoomNumber() == 5)
        {
            SetWet();
        }
        HasBeenInShower = false;
    }
}

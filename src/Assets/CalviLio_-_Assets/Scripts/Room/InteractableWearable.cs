/*
 * Attaches a draggable interactable to a character's body pivot and detaches it again. OnWearing,
 * called from Character.OnDragInteractable, marks the item busy and picks the transform set for
 * the body part. It then reparents the item to the pivot and freezes its physics.
 * ReleaseFromWearing reverses these steps, notifies the wearer, drops the item into the current
 * room's InteractablesGroup and can push it away. Optional IWearableEvents hooks are called on
 * both transitions, and Update keeps the touch collider upright while the item is worn.
 */
using UnityEngine;
using ZenraNia;

public class InteractableWearable : MonoBehaviour
{
    [Header("Hand or Arm Wearable")]
    [Tooltip("Is this wearable on the hands? Is this wearable on the head?")]
    public bool IsWearableOnHead = false;
    public bool IsWearableOnBody = false;
    public bool IsWearableOnHand = true;

    [Header("Transform values when weared on Hand")]
    public Vector3 PositionOnWearingHand = Vector3.zero;
    public Vector3 RotationOnWearingHand = Vector3.zero;
    public Vector3 ScaleOnWearingHand = new Vector3(.6f, .6f, .6f);

    [Header("Transform values when weared on Head")]
    public Vector3 PositionOnWearingHead = Vector3.zero;
    public Vector3 RotationOnWearingHead = Vector3.zero;
    public Vector3 ScaleOnWearingHead = Vector3.one;


    [Header("Transform values when weared on Body")]
    public Vector3 PositionOnWearingBody = Vector3.zero;
    public Vector3 RotationOnWearingBody = Vector3.zero;
    public Vector3 ScaleOnWearingBody = Vector3.one;

    [Header("Should hide hair when weared?")]
    public bool HideHair = false;

    [Header("Can the baby catch it?")]
    public bool babyCanCatchIt = false;

    /// <summary>
    /// Non-null only while the item is worn; ReleaseFromWearing reads it and then clears it.
    /// </summary>
    [HideInInspector]
    public Character characterWhoWearsThis;
    private Interactable interactable;

    public bool IsWeared { get; private set; }
    private Transform bodyPivot;
    private IWearableEvents wearableEvents;

    private CharacterBodyPart bodyPart;
    public void OnWearing(Character character, Transform bodyPivot, CharacterBodyPart bodyPart)
    {
        interactable.SetBusy(true);
	    interactable.TouchCollider.enabled=false;
        this.characterWhoWearsThis = character;
        this.bodyPivot = bodyPivot;
        this.bodyPart = bodyPart;

        // Hand values are the default; RIGHTARM and LEFTARM both keep them.
        Vector3 positionSet = PositionOnWearingHand, rotationSet = RotationOnWearingHand, scaleSet = ScaleOnWearingHand;
        switch (this.bodyPart)
        {
            case CharacterBodyPart.RIGHTARM:

                break;

            case CharacterBodyPart.HEAD:
                positionSet = PositionOnWearingHead;
                rotationSet = RotationOnWearingHead;
                scaleSet = ScaleOnWearingHead;
                // Hair is hidden only for the head slot, and ReleaseFromWearing restores it only
                // when bodyPart is HEAD.
                if(HideHair)
                    character.characterAnimation.SetTopHairVisible(false);

                break;
            case CharacterBodyPart.BODY:
                positionSet = PositionOnWearingBody;
                rotationSet = RotationOnWearingBody;
                scaleSet = ScaleOnWearingBody;


                break;
        }
        if (wearableEvents != null)
            wearableEvents.OnWearing();
        // With worldPositionStays false, the following values are relative to the pivot: scale and
        // rotation go on the View child, position on this root.
        transform.SetParent(this.bodyPivot,false);
        interactable.View.transform.localScale = scaleSet;
        transform.localPosition = positionSet;
        interactable.View.transform.localRotation = Quaternion.Euler(rotationSet);




        IsWeared = true;
        // Kinematic with zero velocity, so physics cannot carry the item off its pivot.
        interactable.Rigidbody.isKinematic = true;
        interactable.Rigidbody.velocity = Vector3.zero;

        interactable.BetweenInteractablesCollider.gameObject.SetActive(false);
        // The surface collider becomes a trigger so the worn item does not push against other
        // colliders.
        interactable.SurfaceCollider.isTrigger = true;
    }

    public void ReleaseFromWearing(bool releaseWithForce=false)
    {
        // Expects a current wearer: characterWhoWearsThis is used without a null check.
        interactable.SetBusy(false);
        if(HideHair&&bodyPart==CharacterBodyPart.HEAD)
        characterWhoWearsThis.characterAnimation.SetTopHairVisible(true);

        if (wearableEvents != null)
            wearableEvents.OnReleaseFromWearing();
        // The character's slot is cleared before the wearer reference is dropped.
        characterWhoWearsThis.OnReleasedWearable(bodyPart);
        characterWhoWearsThis = null;
        bodyPivot = null;

        bodyPart = CharacterBodyPart.NONE;

        // worldPositionStays true keeps the item where it was on screen as it moves into the
        // room's group.
        transform.SetParent(SceneController.instance.GetActualRoom().InteractablesGroup,true);
        transform.localScale = Vector3.one;

        interactable.transform.localRotation = Quaternion.Euler(Vector3.zero);
        IsWeared = false;

        interactable.TouchCollider.transform.localRotation = Quaternion.identity;

        // View rotation and scale go back to the DragAndDrop initial values only when that
        // component exists.
        if (interactable.DragAndDrop != null)
        {
            interactable.View.transform.localRotation = Quaternion.Euler(interactable.DragAndDrop.GetViewInitialRotation());
            interactable.View.transform.localScale = interactable.DragAndDrop.GetViewInitialScale();
        }
        interactable.Rigidbody.isKinematic = false;
        interactable.SurfaceCollider.isTrigger = false;



        interactable.BetweenInteractablesCollider.gameObject.SetActive(true);

        if (releaseWithForce)
        {
            // The push points opposite the item's local position under the new parent, with y
            // doubled, z scaled by 3.5, then multiplied by 100; for example, a local position of
            // (0,1,1) normalizes to about (0,0.707,0.707) and gives a force of about
            // (0,-141,-247).
            Vector3 strenghtDirection = -interactable.transform.localPosition.normalized;
            strenghtDirection.y *= 2f;
            strenghtDirection.z *= 3.5f;
            interactable.Rigidbody.AddForce(strenghtDirection * 100f);
        }
        interactable.TouchCollider.enabled = true;
    }

    private void Start()
    {
        // Components are cached here, so OnWearing must not run before Start.
        IsWeared = false;

        interactable = GetComponent<Interactable>();
        wearableEvents = GetComponent<IWearableEvents>();
    }

    private void Update()
    {
        // Keeps the touch collider at identity world rotation, so it stays axis-aligned however
        // the pivot turns.
        if (IsWeared)
        {
            interactable.TouchCollider.transform.rotation = Quaternion.identity;
        }
    }
}

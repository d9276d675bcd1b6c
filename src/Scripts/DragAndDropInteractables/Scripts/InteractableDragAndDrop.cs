/*
 * Lets the player drag an Interactable in 3D by steering its Rigidbody toward the pointer, and
 * tells drop receivers what it passes over and where it lands. OnBeginDrag puts the object into
 * drag mode and recomputes bounds around the camera. OnDrag records the pointer and raycasts for
 * receivers. While dragging, Update sets the velocity and notifies receivers. OnEndDrag restores
 * physics, offers the object to receivers and may send it back to the start captured in Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using DG.Tweening;
using ZenraNia;

public class InteractableDragAndDrop : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerUpHandler
{
	private float touchAdjust = 100f;

	public Interactable Interactable;
	public PhysicMaterial DraggingMaterial;
	public bool BackToStartingPositionWhenReleased = false;
	public bool OverwriteInitialRotation = false;
    public GameObject ReceiverToDeactivateOnDrag;
    public bool IsDragging = false;
    public AudioClip OnDragClip;
    public AudioClip OnDropClip;

    private Rigidbody interactableRigidbody;
	private Transform interactableTransform;
	private float distanceToCamera;

	/// <summary>
	/// These are default drag bounds: OnBeginDrag replaces the X and Z ranges with values around
	/// the camera, while the Y range of 0.7 to 3.5 stays fixed.
	/// </summary>
	private float minPositionXOnDrag = -4.5F; 
	private float maxPositionXOnDrag = 4.5f; 

	private float minPositionYOnDrag = 0.7f; 
	private float maxPositionYOnDrag = 3.5f; 

    private float minPositionZOnDrag = -5f; 
	private float maxPositionZOnDrag = 2.0f; 

	/// <summary>
	/// Multiplies the gap between the target and the current position to give the drag velocity, so
	/// a 0.1 unit gap becomes 2 units per second.
	/// </summary>
	private float velocityStrength = 20f;

	private const int layerMaskForReceiversRaycast = 1 << 13;
	private int frameCount = 0;
	private Ray rayForReceivers = new Ray();
	/// <summary>
	/// This array is never written, so copying it over newRaycastHits resets all five slots to
	/// default hits with no collider.
	/// </summary>
	private RaycastHit[] emptyRaycastHits = new RaycastHit[5];
	private RaycastHit[] newRaycastHits = new RaycastHit[5];
	private PhysicMaterial oldDraggingMaterial;
	/// <summary>
	/// Holds the receivers under the object as of the latest OnDrag; Update notifies them each
	/// frame and OnEndDrag offers the drop to them.
	/// </summary>
	private List<IDragAndDropEvents> dragAndDropReceivers = new List<IDragAndDropEvents>();

	private ChangeTransformOnDrag changeTransform;
	private IDragAndDropEvents dragReceiver;
	private IDragAndDropEvents newDragReceiver;
	private IWhileDragAndDropEvents whileDragAndDrop = null;

	private Vector3 initialPosition;
	private Vector3 initialScale;
	private Vector3 initialRotation;

	private Vector3 touchColliderScale = Vector3.one;
	private Vector3 touchColliderPosition = Vector3.zero;
	private Vector3 draggingVelocity = Vector3.zero;
	private Vector3 gestureScreenPosition = Vector3.zero;

	private bool forcedTouch;

	// forward touch between different dragAndDropObj ========================================================================
	public static void TransferTouch (PointerEventData eventData, GameObject newTouchObject) {
		// Hands an in-progress pointer from one draggable to another. It ends the drag on the
		// current press target, points both drag and press at the new object so later drag events
		// go there, then starts its drag with the same event data.
		ExecuteEvents.Execute<IEndDragHandler>(eventData.pointerPress, eventData, ExecuteEvents.endDragHandler);
		eventData.pointerDrag = newTouchObject;
		eventData.pointerPress = newTouchObject;
		ExecuteEvents.Execute<IBeginDragHandler>(newTouchObject, eventData, ExecuteEvents.beginDragHandler);
	}

	/// <summary>
	/// Goes through OnPointerUp with null event data; the drop path never reads the event data, so
	/// a drag in progress ends like a normal release.
	/// </summary>
	public void CancelDrag() {
		if (IsDragging == true) {
			OnPointerUp(null);
		}
	}

	public Vector3 GetInitialPosition()
	{
		return initialPosition;
	}

	public Vector3 GetViewInitialScale()
	{
		return initialScale;
	}

	public Vector3 GetViewInitialRotation()
	{
		if (OverwriteInitialRotation == true)
			return Vector3.zero;

		return initialRotation;
	}

	// dragging handling methods ===========================================================================================
	public void OnBeginDrag (PointerEventData eventData) {
		// A busy interactable, such as one mid return jump, ignores drag input; the same check
		// guards OnDrag and OnEndDrag.
		if (Interactable.GetBusy () == true) 
        {
            return;
        }

        if (Interactable.InteractableStorable != null && Interactable.InteractableStorable.CanBeDragged () == false) {
			return;
		}

		IsDragging = true;
		draggingVelocity = Vector3.zero;
		gestureScreenPosition = Vector3.zero;

		Interactable.SetViewLayerOnTop (Interactable.View);
        Interactable.SurfaceCollider.material = DraggingMaterial;
        Interactable.BetweenInteractablesCollider.enabled = false;
        Interactable.Rigidbody.useGravity = false;
        // Turns the object about Y to match the camera's yaw while keeping its X and Z tilt.
        Vector3 rot = Interactable.transform.localRotation.eulerAngles;
        rot.y = Camera.main.transform.localRotation.eulerAngles.y;
        Interactable.transform.localRotation = Quaternion.Euler(rot);


        if (ReceiverToDeactivateOnDrag != null) {
			ReceiverToDeactivateOnDrag.SetActive (false);
		}

		if (changeTransform != null) {
			changeTransform.ChangeTransformOnStartDrag ();
		}

		if (Interactable.InteractableCharacter != null) {
			Interactable.InteractableCharacter.SetTouchDetectorsState (false);
			Interactable.InteractableCharacter.SetReceiversState (false);
			Interactable.InteractableCharacter.PlayNormalSound ();
		}

		// release the interactable from the container
		if (Interactable.InteractableStorable != null && Interactable.InteractableStorable.IsStored == true) {
			Interactable.InteractableStorable.ReleaseFromStoring ();
		} else if (Interactable.InteractableWearable != null && Interactable.InteractableWearable.IsWeared == true) {
			Interactable.InteractableWearable.ReleaseFromWearing (false);
		}

		// recalculate drag limits
		minPositionXOnDrag = Camera.main.transform.position.x - 4.5f; 
		// The bounds follow the camera so the object stays in view. With the camera at x 2, z -10,
		// X runs from -2.5 to 6.5 and Z from -4.3 to 1.2.
		maxPositionXOnDrag = Camera.main.transform.position.x + 4.5f; 
		minPositionZOnDrag = Camera.main.transform.position.z + 9.7f - 4f; 
		maxPositionZOnDrag = Camera.main.transform.position.z + 9.7f + 1.5f; 

        if (OnDragClip != null) GameManager.instance.soundKit.PlayClip(OnDragClip, SoundKitChannel.SFX_CHANNEL);
        else GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnDrag, SoundKitChannel.SFX_CHANNEL);
        // Receivers from an earlier drag are dropped, and frameCount restarts so Update waits for
        // fresh pointer data.
        dragAndDropReceivers.Clear ();
		frameCount = 0;

		if (whileDragAndDrop != null) {
			whileDragAndDrop.OnDrag ();
		}
	}

	public void OnDrag (PointerEventData eventData) {
		if (Interactable.GetBusy () == true) {
			return;
		}

		if (Interactable.InteractableStorable != null && Interactable.InteractableStorable.CanBeDragged () == false) {
			return;
		}

        // The target point sits 6% of screen height above the touch; on a 1080-pixel screen the
        // object rides 64.8 pixels above the finger.
        gestureScreenPosition = eventData.position;
		gestureScreenPosition.y += (Screen.height * 0.06f);

		// clear hits
		for (int i = 0; i < newRaycastHits.Length; i++) {
			newRaycastHits [i] = emptyRaycastHits [i];
		}

		// The ray runs from the camera through the object, finding layer 13 receivers the object
		// appears over, up to 20 units out.
		rayForReceivers.origin = Camera.main.transform.position;
		rayForReceivers.direction = (Interactable.gameObject.transform.position - Camera.main.transform.position).normalized;

		Physics.RaycastNonAlloc(rayForReceivers, newRaycastHits, 20f, layerMaskForReceiversRaycast);
		// Sorting is by hit point z. Cleared slots keep a zero point and are sorted in with the
		// rest, so every later loop skips them by their null collider.
		System.Array.Sort(newRaycastHits, (hit1, hit2) => hit1.point.z.CompareTo(hit2.point.z));

		// exit receivers hit before but not hit now
		foreach (IDragAndDropEvents receiver in dragAndDropReceivers) {
			// Receivers from the previous call that are no longer hit get OnDragExit. No enter
			// event is sent; new receivers simply join the list.
			bool stillHit = false;
			for (int i = 0; i < newRaycastHits.Length; i++) {
				if (newRaycastHits [i].collider != null && receiver == newRaycastHits [i].collider.GetComponent<IDragAndDropEvents>()) {
					stillHit = true;
				}
			}
			// old DD zone
			if (stillHit == false) {
				receiver.OnDragExit (Interactable);
			}
		}

		dragAndDropReceivers.Clear ();
		for (int i = 0; i < newRaycastHits.Length; i++) {
			if (newRaycastHits [i].collider != null) {
				IDragAndDropEvents hitReceiver = newRaycastHits [i].collider.GetComponent<IDragAndDropEvents> ();
				// new DD zone
				dragAndDropReceivers.Add (hitReceiver);
			}
		}

		// Counts OnDrag calls since the drag began. Update needs at least two before moving the
		// object, and OnEndDrag treats fewer than five as a short drag.
		frameCount++;
	}
		
	public void OnEndDrag (PointerEventData eventData) {
		if (Interactable.GetBusy () == true) {
			return;
		}

		// OnPointerUp and OnEndDrag can both arrive for one release; after the first clears
		// IsDragging, the second returns here.
		if (IsDragging == false) {
			return;
		}

		if (Interactable.InteractableStorable != null && Interactable.InteractableStorable.CanBeDragged () == false) {
			return;
		}

		Interactable.SetViewLayerOriginal (Interactable.View);
		Interactable.SurfaceCollider.material = oldDraggingMaterial;

		AvoidOverlappingWithOtherInteractables ();

		if (Interactable.InteractableCharacter != null) {
			Interactable.InteractableCharacter.SetTouchDetectorsState (true);
			Interactable.InteractableCharacter.SetReceiversState (true);		
		}

		Interactable.BetweenInteractablesCollider.enabled = true;

		// simulate better release
		if (frameCount < 5) {
			Interactable.Rigidbody.velocity = Vector3.zero;
		} else {
			Interactable.Rigidbody.velocity = Interactable.Rigidbody.velocity * 0.05f;
		}

		Interactable.Rigidbody.useGravity = true;

		// receivers ===========================================================================================================
		if (ReceiverToDeactivateOnDrag != null) {
			// they re-positions the interactable for itself now
			ReceiverToDeactivateOnDrag.SetActive (true);
		}
		// interactable specific behaviours (character received the interactable as food)
		else if (Interactable.InteractableCharacter != null) {
			Interactable.InteractableCharacter.OnDragFinished ();
		}
			
		// Every receiver gets OnDragExit, but once one accepts the drop, the && short-circuit
		// stops OnDragEndedOverThis from being asked of the rest.
		bool itsBeingReceived = false;
		foreach (IDragAndDropEvents receiver in dragAndDropReceivers) {
			receiver.OnDragExit (Interactable);
			if (itsBeingReceived == false && receiver.OnDragEndedOverThis (Interactable) == true) {
				itsBeingReceived = true;
			}
		}

		// extra behaviours
		if (BackToStartingPositionWhenReleased == true && itsBeingReceived == false) {
			// not received !
			ReturnToStartingPosition ();
		}
		// change transform on release
		else if(changeTransform != null)
		{
			// If the interactable is busy by now, pending transform tweens are removed. Otherwise
			// the end-drag transform runs and the body gets a push of 2 units per second along
			// world forward.
			if (Interactable.GetBusy ()) {
				changeTransform.RemoveTweeners ();
			} else {	
				changeTransform.ChangeTransformOnEndDrag ();
				Interactable.Rigidbody.velocity = Interactable.Rigidbody.velocity + Vector3.forward*2f;
			}
		}

		if (whileDragAndDrop != null) {
			whileDragAndDrop.OnDrop (itsBeingReceived);
		}

		// remove forced touch
		if (forcedTouch) {
			Interactable.TouchCollider.transform.localScale = touchColliderScale;
			Interactable.TouchCollider.transform.localPosition = touchColliderPosition;
			forcedTouch = false;
		}
            
        if (OnDropClip != null) GameManager.instance.soundKit.PlayClip(OnDropClip, SoundKitChannel.SFX_CHANNEL);
        else GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnDrop, SoundKitChannel.SFX_CHANNEL);

		// end drag =====================================================================
		draggingVelocity = Vector3.zero;
		gestureScreenPosition = Vector3.zero;
		IsDragging = false;
		dragAndDropReceivers.Clear ();
	}

	public void OnPointerUp(PointerEventData eventData) {
		OnEndDrag (eventData);
	}

	public void ReturnToStartingPosition()
	{
		// interactable specific behaviours – cancel offering from character
		if (Interactable.InteractableServing != null) {
			Interactable.InteractableServing.CancelServingTransition ();
		}

		// Busy blocks the drag handlers until the jump completes, and gravity and the
		// between-interactables collider stay off during the flight.
		Interactable.SetBusy (true);
		Interactable.Rigidbody.useGravity = false;
		Interactable.BetweenInteractablesCollider.enabled = false;

		// scale
		Interactable.View.transform.DOScale(initialScale, 0.28f);

		// rotation
		Interactable.View.transform.DOLocalRotate(initialRotation, 0.28f);

		// cluster specific behaviours
		if (Interactable.InteractableCluster != null) {
			// hide on origin after collected from cluster and returning to origin
			if (Interactable.InteractableCluster.HideAfterCollected == true) {
				// Arc height grows with the z distance from the start. Starting at z 2 and now at
				// z -3 gives (2 - (-3)) * 0.2 = 1 unit.
				float jumpPower = (initialPosition.z - Interactable.transform.position.z) * 0.2f;
				Interactable.transform.DOJump(Interactable.InteractableCluster.ParentCluster.ClusterGroup.position, jumpPower, 1, 0.4f, false).OnComplete(() => 
					{
						this.Interactable.SetBusy(false);
						this.Interactable.Rigidbody.velocity = Vector3.zero;
						this.Interactable.BetweenInteractablesCollider.enabled = true;
						this.BackToParentCluster();
					}
				);
			}
			else {
				// Without hiding, the object is handed straight back to its cluster with no jump.
				this.Interactable.SetBusy(false);
				this.Interactable.Rigidbody.velocity = Vector3.zero;
				this.Interactable.BetweenInteractablesCollider.enabled = true;
				this.BackToParentCluster();
			}
		}
		// back to original position
		else {
			float jumpPower = (initialPosition.z - Interactable.transform.position.z) * 0.2f;
				
			// The flags are restored only in OnComplete, so the object stays busy and gravity-free
			// for the full 0.4 s.
			Interactable.transform.DOJump(initialPosition, jumpPower, 1, 0.4f, false).OnComplete(() => 
				{
					this.Interactable.SetBusy(false);
					this.Interactable.Rigidbody.velocity = Vector3.zero;
					this.Interactable.BetweenInteractablesCollider.enabled = true;
				}
			);
		}
	}

	private void BackToParentCluster() 
	{
		Interactable.InteractableCluster.ParentCluster.CollectInteractableCluster (Interactable.InteractableCluster,false);
	}

	/// <summary>
	/// When the trigger overlaps another interactable, this pushes the body with a unit force
	/// opposite the camera's forward, toward the camera.
	/// </summary>
	private void AvoidOverlappingWithOtherInteractables() {
		float force = 1;
		if(Interactable.BetweenInteractablesTrigger.IsTouchingOtherInteractableTrigger)
			interactableRigidbody.AddForce(-Camera.main.transform.forward*force);
	}

	// updates =============================================================================================
	void Update() {
        // Waits until OnDrag has run at least twice, so gestureScreenPosition holds a real pointer
        // position rather than the zero it was reset to.
        if (IsDragging && frameCount > 1) {
            // Depth is measured from a point 7 units above the object, and the pointer ray is read
            // at that depth to find the target.
            distanceToCamera = Vector3.Distance(new Vector3(interactableTransform.position.x, interactableTransform.position.y + 7f, interactableTransform.position.z), Camera.main.transform.position);
            Ray newRayForInteractable = Camera.main.ScreenPointToRay(gestureScreenPosition); 
            Vector3 draggingPosition = newRayForInteractable.GetPoint(distanceToCamera);

            if (draggingPosition.x < minPositionXOnDrag) draggingPosition.x = minPositionXOnDrag;
            if (draggingPosition.x > maxPositionXOnDrag) draggingPosition.x = maxPositionXOnDrag;
            if (draggingPosition.y < minPositionYOnDrag) draggingPosition.y = minPositionYOnDrag;
            if (draggingPosition.y > maxPositionYOnDrag) draggingPosition.y = maxPositionYOnDrag;
            if (draggingPosition.z < minPositionZOnDrag) draggingPosition.z = minPositionZOnDrag;
            if (draggingPosition.z > maxPositionZOnDrag) draggingPosition.z = maxPositionZOnDrag;

            // Moving by velocity rather than position keeps the body in the physics simulation, so
            // it still collides while it follows the pointer.
            draggingVelocity = (draggingPosition - interactableTransform.position) * velocityStrength;
            interactableRigidbody.velocity = draggingVelocity;

            // notify what we are dragging over
            foreach (IDragAndDropEvents receiver in dragAndDropReceivers)
            {
                receiver.OnDraggingOver(Interactable);
            }
        }
	}

	/// <summary>
	/// GameTitle falls through to Paused, so either state cancels a drag in progress.
	/// </summary>
	void OnGameStateChanged()
	{
		// cancel drag
		switch (GameManager.instance.gameState) {
		case GameState.GameTitle:

		case GameState.Paused:
			// cancel drag objects when...
			CancelDrag ();
			break;
		}
	}

	/// <summary>
	/// Captures the start transform, surface material and touch collider layout before anything
	/// moves the object; ReturnToStartingPosition, OnEndDrag and the getters read these values.
	/// </summary>
	void Awake () {
		interactableTransform = Interactable.gameObject.transform;
        interactableRigidbody = Interactable.Rigidbody;
		whileDragAndDrop = Interactable.GetComponent<IWhileDragAndDropEvents> ();
		changeTransform = Interactable.GetComponent<ChangeTransformOnDrag> ();
		initialPosition = Interactable.transform.position;
		initialScale = Interactable.View.transform.localScale;
		initialRotation = Interactable.View.transform.localRotation.eulerAngles;
		oldDraggingMaterial = Interactable.SurfaceCollider.material;
		rayForReceivers = new Ray ();
		touchColliderScale = Interactable.TouchCollider.transform.localScale;
		touchColliderPosition = Interactable.TouchCollider.transform.localPosition;
	}

	void Start () {
        GameManager.instance.gameStateChanged += OnGameStateChanged;
    }
}

/*
 * Slides a character-selection dock between a collapsed and an expanded local Y by drag or by tap,
 * and keeps a handle ("dragger") squashing and wobbling. OnBeginDrag records the dock's start Y,
 * OnDrag adds each frame's world-space finger movement to it, and OnEndDrag decides the direction
 * from the net movement. OpenDock and CloseDock own the dockOpened flag and the show/hide call on
 * the dock, so every open or close goes through them. isDragging stays true until the handle's
 * elastic scale-back finishes, and Update's idle wobble runs only while it is false.
 */
using DG.Tweening;
using ZenraNia;
using UnityEngine;
using UnityEngine.EventSystems;

public class CharacterSelectionDockSlider : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler {
	public CharacterSelectionDock selectionDock;
	public Transform dockTransform;
	public Transform dragger;
	public bool dockOpened = false;
	
	/// <summary>
	/// Finger Y movement in world units since the previous drag event.
	/// </summary>
	private float deltaTouchPosition;
	private float lastTouchPosition;
	
	private float collapsedPosition = 0;
	private float expandedPosition = 0.83f;
    /// <summary>
    /// Running dock Y that follows the finger with no clamping; it can leave the
    /// 0..expandedPosition range and drives the overshoot squash.
    /// </summary>
    private float deltaY;
    /// <summary>
    /// Dock Y at drag start, compared with deltaY on release to decide open or closed.
    /// </summary>
    private float touchStart;
	
	private bool isDragging = false;

	void IBeginDragHandler.OnBeginDrag (PointerEventData eventData) {
		isDragging = true;
        // Depth from the camera to the point the press hit, so ScreenToWorldPoint maps the finger
        // onto the dock's plane.
        float worldPosZ = eventData.pointerPressRaycast.worldPosition.z - Camera.main.transform.position.z;
        Vector3 touchWorldPosition = Camera.main.ScreenToWorldPoint (new Vector3 (eventData.position.x, eventData.position.y, worldPosZ));

        deltaY = dockTransform.localPosition.y;
        touchStart = deltaY;
	    deltaTouchPosition = touchWorldPosition.y;
	    lastTouchPosition = touchWorldPosition.y;
	}

	void IDragHandler.OnDrag (PointerEventData eventData) {
		isDragging = true;
        float worldPosZ = eventData.pointerPressRaycast.worldPosition.z - Camera.main.transform.position.z;
        Vector3 touchWorldPosition = Camera.main.ScreenToWorldPoint (new Vector3 (eventData.position.x, eventData.position.y, worldPosZ));

		deltaTouchPosition = touchWorldPosition.y - lastTouchPosition;
		lastTouchPosition = touchWorldPosition.y;
        
        // Example: start at 0.2 with the finger moving up 0.3 and then 0.4 gives 0.9, past
        // expandedPosition 0.83.
        deltaY += deltaTouchPosition;
        
        float y = deltaY;
        float scaleT = 0;
        
        // Pulled below the collapsed position: the dock stays at 0 and the overshoot becomes a
        // squash, e.g. deltaY -0.6 gives scaleT 0.3. Past deltaY -2, scaleT exceeds 1 and the drag
        // is ended early.
        if (y < 0) {
            y = 0;
            scaleT = Mathf.Abs (deltaY * 0.5f);
            
            if (scaleT > 1) {
                // Runs the end-drag handler on the pressed object now, and clearing pointerDrag
                // stops further drag events for this pointer until a new press.
                ExecuteEvents.Execute (eventData.pointerPress, eventData, ExecuteEvents.endDragHandler);
                eventData.pointerDrag = null;
            }
            
        } else if (y > expandedPosition) {
            y = expandedPosition;
            // scaleT is negative here: deltaY 1.0 gives 0.83 - 1.0 = -0.17. The drag is cut off
            // once deltaY passes 1.18.
            scaleT = expandedPosition - Mathf.Abs (deltaY);
            
            if (scaleT < -0.35f) {
                ExecuteEvents.Execute (eventData.pointerPress, eventData, ExecuteEvents.endDragHandler);
                eventData.pointerDrag = null;
            }
        }
        
        dockTransform.localPosition = new Vector3 (0, y, 0);
        // Positive scaleT widens and flattens the handle, e.g. 0.3 gives (1.3, 0.85); negative
        // scaleT makes it narrower and taller.
        dragger.localScale = new Vector3 (1 + scaleT, 1 - scaleT * 0.5f, 1);
	}

	void IEndDragHandler.OnEndDrag (PointerEventData eventData) {
        // Net upward movement opens and anything else closes, including no movement at all.
        if (touchStart < deltaY)
            OpenDock ();
        else
            CloseDock ();
            
            // isDragging is cleared only when this half-second elastic settle ends, so Update does
            // not take over the handle's scale before then.
            dragger.DOScale (Vector3.one, 0.5f).SetEase (Ease.OutElastic).OnComplete (()=>{
	        isDragging = false;
        });
	}
	
	void IPointerClickHandler.OnPointerClick (PointerEventData eventData) {
	    // Skips clicks that arrive at the end of a drag, because OnEndDrag has already settled the
	    // dock.
	    if (!eventData.dragging) {
	        if (dockOpened) {
	            CloseDock ();
       	        dragger.DOScale (new Vector3(0.8f, 1.2f, 1), 0.1f);
	        } else {
	            OpenDock ();
      	        dragger.DOScale (new Vector3(1.2f, 0.8f, 1), 0.1f);
	        }
        
            // Starts after the 0.1 s squash and 0.05 s of hold, returning the handle to normal
            // size with an elastic overshoot.
            dragger.DOScale (Vector3.one , 0.5f). SetDelay (0.15f). SetEase (Ease.OutElastic);
	    }
	}
	
	private void OpenDock () {
	    // Guarded by dockOpened so Show, the tween and the sound run only once per state change.
	    if (!dockOpened) {
	        selectionDock.Show ();
	        dockOpened = true;
	        dockTransform.DOLocalMoveY (expandedPosition, 0.5f).SetEase (Ease.OutExpo);
            GameManager.instance.soundKit.PlayClip (SceneSound.instance.OpenWindow, SoundKitChannel.SFX_CHANNEL);
        }
	}
	
	public void CloseDock (bool shouldPlaySound = true) {
	    if (dockOpened) {
	        selectionDock.Hide ();
	        dockOpened = false;
	        dockTransform.DOLocalMoveY (collapsedPosition, 0.5f).SetEase (Ease.OutExpo);
	        
	        // Callers pass false to close without the sound.
	        if (shouldPlaySound)
                GameManager.instance.soundKit.PlayClip (SceneSound.instance.ParentalGateWrongButton, SoundKitChannel.SFX_CHANNEL);
        }
	}
	
	public void HideDockForIntroduction () {
	    // Puts the dock at -0.5, below the collapsed position, without tweening and without
	    // changing dockOpened.
	    dockTransform.localPosition = new Vector3 (dockTransform.localPosition.x, -0.5f, dockTransform.localPosition.z);
	}
	
	public void ShowDockAfterIntroduction () {
	    // Forces the closed state without calling Hide, then slides up to the collapsed position
	    // after half a second.
	    dockOpened = false;
	    dockTransform.DOLocalMoveY (collapsedPosition, 0.5f).SetEase (Ease.OutExpo).SetDelay (0.5f);
	}
	
	private void Update () {
	    if (!isDragging) {
		    // Cosine on X and sine on Y with the same frequency make the two axes pulse out of
		    // phase, by ±2%.
		    float scaleX = 1 + 0.02f * Mathf.Cos (6 * Time.time);
		    float scaleY = 1 + 0.02f * Mathf.Sin (6 * Time.time);
		    dragger.transform.localScale = new Vector3 (scaleX, scaleY, 1);
        }
	}
}

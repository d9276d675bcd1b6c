/*
 * Opens and closes a two-leaf gate on tap. Each tap adds a 90-degree Y turn to both leaves in
 * opposite directions, and the next tap adds the reverse, so the leaves go back and forth between
 * two poses. A one-second lock that outlasts the 0.5 s tweens blocks taps during the motion.
 */
using DG.Tweening;
using ZenraNia;
using UnityEngine;
using UnityEngine.EventSystems;

public class FrontDoor_OpenClose : MonoBehaviour, IPointerClickHandler {
	public Transform GateLeft;
	public Transform GateRight;
	
	/// <summary>
	/// The open and close vectors are exact opposites, so two taps in a row cancel out.
	/// </summary>
	private Vector3 gateLeftOpenRotation = new Vector3 (0, -90, 0);
	private Vector3 gateRightOpenRotation = new Vector3 (0, 90, 0);
	private Vector3 gateLeftCloseRotation = new Vector3 (0, 90, 0);
	private Vector3 gateRightCloseRotation = new Vector3 (0, -90, 0);
	
	private bool isOpen = false;
	private bool isBusy = false;
	
	void  IPointerClickHandler.OnPointerClick (PointerEventData eventData) {
	
	    if (isBusy)
	        return;
	        
	    isBusy = true;
	    
	    if (isOpen) {
	        // LocalAxisAdd adds to the current rotation instead of setting an absolute angle, so
	        // every turn depends on the one before it. While isOpen is true the leaves add -90 and
	        // +90, which undoes the +90 and -90 added when it was false.
	        GateLeft.DOLocalRotate(gateLeftOpenRotation, 0.5f, RotateMode.LocalAxisAdd);
	        GateRight.DOLocalRotate(gateRightOpenRotation, 0.5f, RotateMode.LocalAxisAdd);
        	GameManager.instance.soundKit.PlayClip (SceneSound.instance.OnDrag, SoundKitChannel.SFX_CHANNEL);
	    } else {
	        GateLeft.DOLocalRotate(gateLeftCloseRotation, 0.5f, RotateMode.LocalAxisAdd);
	        GateRight.DOLocalRotate(gateRightCloseRotation, 0.5f, RotateMode.LocalAxisAdd);
        	GameManager.instance.soundKit.PlayClip (SceneSound.instance.OnDrop, SoundKitChannel.SFX_CHANNEL);
	    }
	    
	    // Flipped after both branches so the next tap takes the other one.
	    isOpen = !isOpen;
	
	    DOTween.Sequence ()
	           .AppendInterval (1)
	           .AppendCallback (()=>{
	               isBusy = false;
	           });
	}
}

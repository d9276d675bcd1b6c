/*
 * Plays a squash-and-wobble on a tree when it is tapped, with a sound, tap particles and a leaf
 * burst, and locks out taps until the wobble ends.
 */
using DG.Tweening;
using ZenraNia;
using UnityEngine;
using UnityEngine.EventSystems;

public class Tree_ReleaseLeaves : MonoBehaviour, IPointerClickHandler {
	public Transform TreeView;
	
	public GameObject LeavesParticlesBurst;
	
	private bool isBusy = false;
	
	void  IPointerClickHandler.OnPointerClick (PointerEventData eventData) {
	    if (isBusy)
	        return;
	    isBusy = true;
	    
	    // The burst object is turned off and back on in the same call so it is enabled again on
	    // each tap.
	    LeavesParticlesBurst.SetActive (false);
	    TreeView.DOScale (new Vector3 (1.1f, 0.9f, 1.0f), 0.1f);
	    // Runs after the 0.1 s squash, and the lock is cleared when this 0.7 s elastic recovery
	    // completes, 0.8 s after the tap.
	    TreeView.DOScale (new Vector3 (1, 1, 1), 0.7f).SetEase (Ease.OutElastic).SetDelay (0.1f).OnComplete (()=>{
	        isBusy = false;
	    });

        GameManager.instance.soundKit.PlayClip (SceneSound.instance.OnTapOnTree, SoundKitChannel.SFX_CHANNEL);
        EffectsController.instance.ShowTapParticles(eventData.position);
	    
	    LeavesParticlesBurst.SetActive (true);
	}
}

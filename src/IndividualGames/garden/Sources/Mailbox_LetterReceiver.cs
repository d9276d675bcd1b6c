/*
 * Moves a mailbox indicator in response to the cluster's letter events and ignores all other
 * interactable types. When a letter is collected, the indicator tweens to 0 degrees with a lid-up
 * sound; when a letter is released, it tweens to -90 degrees with a lid-down sound. One tweener is
 * held at a time and killed before the next starts, so quick events do not leave two rotations
 * running.
 */
using DG.Tweening;
using ZenraNia;
using UnityEngine;

public class Mailbox_LetterReceiver : MonoBehaviour, IClusterEvents {
	public Transform Indicator;
	
	private Tweener indicatorTweener;
	/// <summary>
	/// Silences only the lid-up sound on the first collect event; the indicator still rotates.
	/// </summary>
	private bool isStart = true;
	
    public void OnInteractableCollected (Interactable interactable) {
        if (interactable.InteractableType == InteractableType.LETTER) {
        	if (indicatorTweener != null)
        		indicatorTweener.Kill (false);
    
            if (!isStart)
            	GameManager.instance.soundKit.PlayClip (SceneSound.instance.MailboxLidUp, SoundKitChannel.SFX_CHANNEL);
            
            isStart = false;
            
    		indicatorTweener = Indicator.DOLocalRotate (new Vector3 (0, 0, 0), 0.2f).SetEase (Ease.OutBack);
		}
	}
	
    public void OnInteractableReleased (Interactable interactable) {
        if (interactable.InteractableType == InteractableType.LETTER) {
        	if (indicatorTweener != null)
        		indicatorTweener.Kill (false);
        		    
    		indicatorTweener = Indicator.DOLocalRotate (new Vector3 (0, 0, -90), 0.2f).SetEase (Ease.OutBounce);
    		
            GameManager.instance.soundKit.PlayClip (SceneSound.instance.MailboxLidDown, SoundKitChannel.SFX_CHANNEL);
		}
	}
}

/*
 * Runs a random tap animation on a bird house and ignores further taps until that animation's time
 * has passed. Each case starts several DOTween tweens at once, and their SetDelay values place
 * them on one shared timeline. Completion callbacks, or short sequences, play the matching sounds
 * at set moments. animationTime is set to the end of the longest tween, and a final sequence
 * clears isBusy after that time. Start hides the bird, which only case 0 shows.
 */
using DG.Tweening;
using ZenraNia;
using UnityEngine;
using UnityEngine.EventSystems;

public class BirdHouse_Pekaboo : MonoBehaviour, IPointerClickHandler {
	public GameObject TouchDetector;
	public Transform Bird;
	public Transform BirdHouseView;
	
	private bool isBusy = false;
	
	void  IPointerClickHandler.OnPointerClick (PointerEventData eventData) {
	    if (isBusy)
	        return;
	        
	    isBusy = true;
	    
	    // The integer overload excludes the upper bound, so cases 0 to 5 are picked with equal
	    // chance.
	    int rand = Random.Range (0, 6);
	    
	    // Default lock time, kept by cases 2 (1.0 s of scaling) and 3 (a 1 s spin).
	    float animationTime = 1;
	    
	    switch (rand) {
	        case 0:
                // Tips forward and back with a thud at 0.4 s, pops the bird out and sings, tips
                // the other way at 1.2 s and thuds again at 1.6 s. The bird shrinks away between
                // 1.5 s and 1.7 s.
                BirdHouseView.DOLocalRotate (new Vector3 (30, 0, 0), 0.2f);
                BirdHouseView.DOLocalRotate (new Vector3 (0, 0, 0), 0.2f).SetDelay (0.2f).SetEase (Ease.InQuad).OnComplete (PlayLeavesImpactSound);

                BirdHouseView.DOLocalRotate (new Vector3 (-30, 0, 0), 0.2f).SetDelay (1.2f);
                BirdHouseView.DOLocalRotate (new Vector3 (0, 0, 0), 0.2f).SetDelay (1.4f).SetEase (Ease.InQuad).OnComplete (PlayLeavesImpactSound);

                Bird.DOScale (Vector3.one, 0.2f). SetEase (Ease.OutBack). SetDelay (0.4f).OnComplete (PlayBirdSound);
                Bird.DOScale(Vector3.zero, 0.2f).SetDelay (1.5f). SetEase (Ease.InBack);
    
                animationTime = 1.7f;
	            break;
	        
	        case 1:
	            PlayMovingSound ();
	            BirdHouseView.DOLocalRotate (new Vector3 (0, 0, -30), 0.2f);
	            // Swings 30 degrees in 0.2 s, then springs back over 2 s, for a total of 2.2 s.
	            BirdHouseView.DOLocalRotate (new Vector3 (0, 0, 0), 2f).SetDelay (0.2f).SetEase (Ease.OutElastic);
                animationTime = 2.2f;
	            break;
	        
	        case 2:
	            PlayBoingSound ();
	            // A quick 0.1 s squash, then an elastic recovery over 0.9 s.
	            BirdHouseView.DOScale (new Vector3 (1.3f, 0.5f, 1.3f), 0.1f);
	            BirdHouseView.DOScale (new Vector3 (1, 1, 1), 0.9f).SetDelay (0.1f).SetEase (Ease.OutElastic);
	            break;
	            
	        case 3:
	            PlayRotateSound ();
	            // FastBeyond360 makes it spin through the full -720, two turns, rather than taking
	            // the shortest path to the same angle.
	            BirdHouseView.DOLocalRotate (new Vector3 (0, -720, 0), 1, RotateMode.FastBeyond360).SetEase (Ease.OutQuint);
	            break;
	            
	        case 4:
                // Sounds are timed with sequences because the rotation tweens below have no
                // matching callback points: a thud at 0.4 s while the fall bounces, and a return
                // sound at 1.6 s.
                DOTween.Sequence ()
                       .AppendInterval (0.4f)
                       .AppendCallback(PlayLeavesImpactSound);
                       
                DOTween.Sequence ()
                       .AppendInterval (1.6f)
                       .AppendCallback(PlayComeBackSound);
      
                BirdHouseView.DOLocalRotate (new Vector3 (70, 0, 0), 1).SetEase (Ease.OutBounce);
                BirdHouseView.DOLocalRotate (new Vector3 (0, 0, 0), 0.5f).SetDelay (1.5f).SetEase (Ease.OutElastic);
                animationTime = 3;
                break;
            
            case 5:
                // Squash, stretch and jump 5 units up by 0.4 s. From 1 s it falls and restores its
                // scale, landing with a thud at 1.5 s. It then jolts 30 degrees and wobbles back
                // until 2.2 s.
                BirdHouseView.DOScale (new Vector3 (1.3f, 0.3f, 1.3f), 0.1f);
                BirdHouseView.DOScale (new Vector3 (0.5f, 2f, 0.5f), 0.5f).SetDelay (0.1f).SetEase (Ease.OutQuint).OnStart (PlayBoingSound);
                BirdHouseView.DOLocalMoveY (5, 0.2f).SetDelay (0.2f).SetEase (Ease.OutQuint);

                BirdHouseView.DOLocalMoveY (0, 0.5f).SetDelay (1).SetEase (Ease.InQuint).OnComplete (PlayLeavesImpactSound);
                BirdHouseView.DOScale (new Vector3 (1, 1, 1), 0.5f).SetDelay (1).SetEase (Ease.InQuint);

                BirdHouseView.DOLocalRotate (new Vector3 (0, 0, -30), 0.05f).SetDelay (1.45f);
                BirdHouseView.DOLocalRotate (new Vector3 (0, 0, 0), 0.7f).SetDelay (1.5f).SetEase (Ease.OutElastic);

                animationTime = 2.2f;
                break;
            
	    }
	
	    // The lock is released on a timer, not when the tweens finish, so animationTime has to
	    // cover the last tween in each case.
	    DOTween.Sequence ()
	           .AppendInterval (animationTime)
	           .AppendCallback (()=>{
	               isBusy = false;
	           });
	}

    private void PlayBirdSound () {
        GameManager.instance.soundKit.PlayClip (SceneSound.instance.BirdHouseBirdSinging, SoundKitChannel.SFX_CHANNEL);
    }
    
    private void PlayBoingSound () {
        GameManager.instance.soundKit.PlayClip (SceneSound.instance.BirdHouseBoing, SoundKitChannel.SFX_CHANNEL);
    }
    
    private void PlayMovingSound () {
        GameManager.instance.soundKit.PlayClip (SceneSound.instance.BirdHouseMoving, SoundKitChannel.SFX_CHANNEL);
    }
    
    private void PlayLeavesImpactSound () {
        GameManager.instance.soundKit.PlayClip (SceneSound.instance.BirdHouseLeavesImpact, SoundKitChannel.SFX_CHANNEL);
    }
    
    private void PlayComeBackSound () {
        GameManager.instance.soundKit.PlayClip (SceneSound.instance.BirdHouseComeBack, SoundKitChannel.SFX_CHANNEL);
    }
    
    private void PlayRotateSound () {
        GameManager.instance.soundKit.PlayClip (SceneSound.instance.BirdHouseRotate, SoundKitChannel.SFX_CHANNEL);
    }
	
	private void Start () {
	    // Starts hidden so only case 0's scale-up makes the bird appear.
	    Bird.localScale = Vector3.zero;
	}
}

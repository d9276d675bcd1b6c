/*
 * Makes a phone ring at random intervals while the game state is Playing, and plays a looping
 * conversation while the phone is dragged. Update counts frames while isCounting is set. Once the
 * count reaches a random limit, RingPhone runs a hop-and-shake tween sequence that plays the ring
 * clip. Game state changes switch counting on or off, and enabling restarts the count. Disabling
 * unsubscribes from state changes, stops the ring and resets the view.
 */
using DG.Tweening;
using UnityEngine;
using ZenraNia;

public class Phone_Ring : MonoBehaviour, IWhileDragAndDropEvents
{
	public Transform PhoneView;
	public GameObject TalkParticles;
	bool isCounting;
	int count;
	int countLimit;
	AudioSource phoneConversation;
	AudioSource phoneRing;

	#region IWhileDragAndDropEvents implementation

	public void OnDrag ()
	{
		PhoneView.localPosition = Vector3.zero;
		PhoneView.localRotation = Quaternion.identity;
		TalkParticles.SetActive (true);
		phoneConversation = GameManager.instance.soundKit.PlayClip (SceneSound.instance.PhoneConversation, SoundKitChannel.SFX_CHANNEL);
		phoneConversation.loop = true;
		if (phoneRing != null) {
			phoneRing.Stop ();
		}
		// Killing the view's tweens also drops the pending RingPhone callback, which ends the ring
		// loop.
		PhoneView.DOKill (false);
	}

	public void OnDrop (bool isCaptured)
	{
		TalkParticles.SetActive (false);
		phoneConversation.loop = false;
		phoneConversation.Stop ();
	}

	#endregion

	void OnEnable ()
	{
		GameManager.instance.gameStateChanged += OnGameStateChanged;
		RestartCount ();
		// Called directly so that counting matches the current state at once; if the game is not
		// Playing, this overrides the true set by RestartCount.
		OnGameStateChanged ();
	}

	void OnDisable ()
	{
		GameManager.instance.gameStateChanged -= OnGameStateChanged;
		isCounting = false;
		PhoneView.DOKill (false);
		PhoneView.localPosition = Vector3.zero;
		PhoneView.localRotation = Quaternion.identity;
		if (phoneRing != null) {
			phoneRing.Stop ();
		}
	}

	void OnGameStateChanged ()
	{
		GameState state = GameManager.instance.gameState;
		switch (state) {
		case GameState.Playing:
			isCounting = true;
			break;
		default:
			isCounting = false;
			break;
		}
	}

	void RestartCount ()
	{
		count = 0;
		// The integer Random.Range excludes its upper bound, so the limit is 3600 to 17999 frames;
		// the real time depends on frame rate.
		countLimit = Random.Range (30 * 120, 150 * 120);
		isCounting = true;
	}

	void RingPhone ()
	{
		isCounting = false;
		PhoneView.DOLocalMoveY (0.3f, 0.2f).SetEase (Ease.OutExpo);
		PhoneView.DOLocalRotate (new Vector3 (0, 0, 20), 0.1f).SetDelay (0.2f).OnStart (PlayRingSound);
		PhoneView.DOLocalRotate (new Vector3 (0, 0, -20), 0.1f).SetDelay (0.3f);
		PhoneView.DOLocalRotate (new Vector3 (0, 0, 20), 0.1f).SetDelay (0.4f);
		PhoneView.DOLocalRotate (new Vector3 (0, 0, -20), 0.1f).SetDelay (0.5f);
		PhoneView.DOLocalRotate (new Vector3 (0, 0, 20), 0.1f).SetDelay (0.6f);
		PhoneView.DOLocalRotate (new Vector3 (0, 0, -20), 0.1f).SetDelay (0.7f);
		PhoneView.DOLocalRotate (new Vector3 (0, 0, 10), 0.1f).SetDelay (0.8f);
		PhoneView.DOLocalRotate (new Vector3 (0, 0, 0), 0.1f).SetDelay (0.9f);
		// The bounce ends at 1.7 s and OnComplete calls RingPhone again, so ringing repeats until
		// the tweens are killed by dragging or disabling.
		PhoneView.DOLocalMoveY (0, 0.7f).SetEase (Ease.OutBounce).SetDelay (1f).OnComplete (RingPhone);
	}
	void PlayRingSound(){
		phoneRing = GameManager.instance.soundKit.PlayClip (SceneSound.instance.PhoneRing, SoundKitChannel.SFX_CHANNEL);
	}

	// Use this for initialization
	void Start ()
	{
		TalkParticles.SetActive (false);
	}

	void Update ()
	{
		if (isCounting) {
			count++;
			if (count >= countLimit) {
				RingPhone ();
			}
		}
	}
}

/*
 * Moves one piece of clothing between the floor and the washing machine. Start hides the view and
 * disables touch. Show marks it as on the floor, makes its interactable usable and pops the view
 * in with a delayed tween and a sound. Collect reverses this: it returns the item to its drag
 * start, marks it busy and washing, and flags it as inside the machine.
 */
using UnityEngine;
using DG.Tweening;
using ZenraNia;
public class BathroomClothes : MonoBehaviour {

	public bool IsInsideWashingMachine;
	public bool IsInFloor;
	public bool IsWashing;
	public Transform View;
	public GameObject Particles;
	public BoxCollider2D TouchDetector;

	Interactable interactable;

	void Start () {
		interactable = GetComponent<Interactable>();
		View.localScale = Vector3.zero;
		TouchDetector.enabled = false;
	}

	public void Show (float Delay) {
		IsInFloor  = true;
		IsInsideWashingMachine = false;
		interactable.View.transform.localScale = new Vector3(0, 0, 0);
		interactable.gameObject.SetActive(true);
		interactable.SetBusy(false);
		// OnStart fires when the delayed tween actually begins, so the sound plays after Delay
		// rather than at the call.
		View.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetDelay(Delay).OnStart(PlayShowSound);
		TouchDetector.enabled = true;
	}

	public void Collect()
	{
		IsInFloor = false;
		IsWashing = true;
		interactable.gameObject.SetActive(false);
		interactable.DragAndDrop.ReturnToStartingPosition();
		interactable.SetBusy(true);
		TouchDetector.enabled = false;
		View.localScale = Vector3.zero;
		IsInsideWashingMachine = true;
	}

	void PlayShowSound(){
		ZenraNia.Singleton<GameManager>.instance.soundKit.PlayClip (ZenraNia.Singleton<SceneSound>.instance.GenericButton, SoundKitChannel.SFX_CHANNEL);
	}
}

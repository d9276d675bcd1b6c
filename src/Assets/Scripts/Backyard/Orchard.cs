/*
 * A four-stage planting game driven by drag-and-drop: a shovel digs the soil, a seed bag plants
 * bulbs, a watering can turns the bulbs into veggies, and removing six veggies starts the cycle
 * again. OnDragEndedOverThis accepts a dropped tool only when its type matches the current state.
 * It then plays a DOTween timeline built from start delays and calls NextStep immediately.
 * NextStep advances the state, shows the matching notice and bounces the next tool, with delays
 * timed to land after that timeline ends. The seed type chosen at the seeds stage is kept and read
 * later at the watering stage.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZenraNia;

public class Orchard : MonoBehaviour, IDragAndDropEvents {

	[Header ("Notices")]
	public Transform[] Notices;

	[Header("Soil")]
	[Space(20)]
	public Transform SoilGroup;

	[Space(20)]
	[Header("Bulbs")]
	public Transform BulbGroup;

	[Space(20)]
	[Header("Plants")]
	public Transform BeetGroup;
	public Transform CarrotGroup;
	public Transform LettuceGroup;
	public Transform TurnipGroup;

	[Space(20)]
	[Header("Seed Bags")]
	public Transform Bag1View;
	public Transform Bag2View;
	public Transform Bag3View;
	public Transform Bag4View;
	public Transform ShovelView;
	public Transform WateringCanView;

	[Space(20)]
	[Header("VeggieDispensers")]
	public VeggieDispenser[] VeggieDispensers;

	[Header("Particles")]
	public GameObject DustParticles;
	public GameObject WaterParticles;
	public GameObject SeedsParticles;

	/// <summary>
	/// Decides which tool a drop accepts; only NextStep changes it.
	/// </summary>
	private OrchardState state;
	/// <summary>
	/// Reset to zero when watering starts; OnVeggieRemoved compares it against six.
	/// </summary>
	private int veggiesRemoved;
	/// <summary>
	/// Set from the dropped bag at the seeds stage and read at the watering stage to pick the plant
	/// group and the dispenser views.
	/// </summary>
	private SeedType seedType;
	/// <summary>
	/// Kept so StopWateringSound can end the looping clip that PlayWateringSound started.
	/// </summary>
	private AudioSource wateringSoundSource;


	/// <summary>
	/// Left empty; only the drop itself changes the orchard.
	/// </summary>
	public void OnDraggingOver (Interactable interactable) {
	}

	public void OnDragExit (Interactable interactable) {
	}

	/// <summary>
	/// Turning the object off and then on again restarts the particles at the new position for each
	/// pour.
	/// </summary>
	void SetParticles (bool State, Vector3 SeedsPosition) {
		SeedsParticles.transform.position = SeedsPosition;
		SeedsParticles.SetActive(false);
		SeedsParticles.SetActive(true);
	}

	/// <summary>
	/// Returns true when the drop is consumed and false when the tool does not match the current
	/// state.
	/// </summary>
	public bool OnDragEndedOverThis (Interactable interactable) {

		// ITERACTION WITH SHOVEL
		if (interactable.InteractableType == InteractableType.SHOVEL && state == OrchardState.WAITING_SHOVEL) {

			// Hides the veggies left over from the previous round before digging starts.
			BeetGroup.gameObject.SetActive(false);
			CarrotGroup.gameObject.SetActive(false);
			LettuceGroup.gameObject.SetActive(false);
			TurnipGroup.gameObject.SetActive(false);

			SoilGroup.gameObject.SetActive(true);
			// Marks the tool busy, freezes its physics and ends the drag so the tweens alone
			// control its transform.
			interactable.SetBusy(true);
			interactable.Rigidbody.useGravity = false;
			interactable.Rigidbody.velocity = Vector3.zero;
			interactable.BetweenInteractablesCollider.enabled = false;
			interactable.DragAndDrop.IsDragging = false;

			interactable.View.transform.DOLocalRotate (new Vector3 (0, 0, 0), .2f, RotateMode.Fast).SetEase (Ease.OutQuad);
			interactable.View.transform.DOMove (new Vector3 (55.85f, .71f, -2.7f), .2f, false).SetEase (Ease.OutQuad);

			// DIG 1
			SoilGroup.GetChild(0).DOScale (Vector3.one, .7f).SetDelay(.4f);
			// Each dig swings the shovel to 30° and back twice, 0.2s apart, then moves it 1 unit
			// along x. Dig 1 swings at 0.2, 0.4, 0.6 and 0.8s and moves at 1.0s; dig 2 and dig 3
			// repeat this 1s and 2s later.
			interactable.View.transform.DOLocalRotate (new Vector3 (30, 0, 0), .2f, RotateMode.Fast).SetDelay(.2f).OnStart (() => {
				DustParticles.SetActive (true);
			});
			interactable.View.transform.DOLocalRotate (new Vector3 (0, 0, 0), .2f, RotateMode.Fast).SetDelay(.4f);
			interactable.View.transform.DOLocalRotate (new Vector3 (30, 0, 0), .2f, RotateMode.Fast).SetDelay(.6f);
			interactable.View.transform.DOLocalRotate (new Vector3 (0, 0, 0), .2f, RotateMode.Fast).SetDelay(.8f);
			interactable.View.transform.DOMove (new Vector3 (56.85f, .71f, -1.7f), .2f, false).SetEase (Ease.OutQuad).SetDelay(1f);

			// DIG 2
			SoilGroup.GetChild(1).DOScale (Vector3.one, .7f).SetDelay(1.4f);
			interactable.View.transform.DOLocalRotate (new Vector3 (30, 0, 0), .2f, RotateMode.Fast).SetDelay(1.2f);
			interactable.View.transform.DOLocalRotate (new Vector3 (0, 0, 0), .2f, RotateMode.Fast).SetDelay(1.4f);
			interactable.View.transform.DOLocalRotate (new Vector3 (30, 0, 0), .2f, RotateMode.Fast).SetDelay(1.6f);
			interactable.View.transform.DOLocalRotate (new Vector3 (0, 0, 0), .2f, RotateMode.Fast).SetDelay(1.8f);
			interactable.View.transform.DOMove (new Vector3 (57.85f, .71f, -2.7f), .2f, false).SetEase (Ease.OutQuad).SetDelay(2f);

			// DIG 3
			SoilGroup.GetChild(2).DOScale (Vector3.one, .7f).SetDelay(2.4f);
			interactable.View.transform.DOLocalRotate (new Vector3 (30, 0, 0), .2f, RotateMode.Fast).SetDelay(2.2f);
			interactable.View.transform.DOLocalRotate (new Vector3 (0, 0, 0), .2f, RotateMode.Fast).SetDelay(2.4f);
			interactable.View.transform.DOLocalRotate (new Vector3 (30, 0, 0), .2f, RotateMode.Fast).SetDelay(2.6f);
			// Completes at 2.8 + 0.2 = 3.0s, which ends the dust and sends the shovel home.
			interactable.View.transform.DOLocalRotate (new Vector3 (0, 0, 0), .2f, RotateMode.Fast).SetDelay(2.8f).OnComplete (() => {
				DustParticles.SetActive (false);
				interactable.DragAndDrop.ReturnToStartingPosition ();
			});
			// The intervals add up, so the shovel sound plays at 0.2, 0.5, 1.2, 1.5, 2.2 and 2.5s,
			// close to the downward swings.
			DOTween.Sequence()
				.AppendInterval(.2f).AppendCallback(PlayShovelSound)
				.AppendInterval(.3f).AppendCallback(PlayShovelSound)
				.AppendInterval(.7f).AppendCallback(PlayShovelSound)
				.AppendInterval(.3f).AppendCallback(PlayShovelSound)
				.AppendInterval(.7f).AppendCallback(PlayShovelSound)
				.AppendInterval(.3f).AppendCallback(PlayShovelSound);

			// DIG REMOVE
			SoilGroup.GetChild(3).DOScale (Vector3.one, .5f).SetDelay(3f);
			SoilGroup.GetChild(4).DOScale (Vector3.one, .5f).SetDelay(3.1f);
			SoilGroup.GetChild(5).DOScale (Vector3.one, .5f).SetDelay(3.2f);

			interactable.View.transform.DOLocalRotate (new Vector3 (15, -55, 0), .4f, RotateMode.Fast).SetEase (Ease.OutQuad).SetDelay(3f);
			interactable.View.transform.DOLocalMove (new Vector3 (0, 0, 0), .4f, false).SetEase (Ease.OutQuad).SetDelay(3f);

			// Called before the animation finishes. NextStep delays notice 2 by 3s and the bag
			// bounces to 4 to 4.4s so they follow the digging.
			NextStep ();

			return true;

		// POURING SEEDS
		} else if (interactable.InteractableType == InteractableType.BACKYARD_SEEDS && state == OrchardState.WAITING_SEEDS) {

			BulbGroup.gameObject.SetActive(true);

			// The dropped bag's seed type decides which plant group and dispenser views appear
			// after watering.
			seedType = interactable.GetComponent<BackyardSeeds>().ActualSeedType;

			interactable.SetBusy(true);
			interactable.Rigidbody.useGravity = false;
			interactable.BetweenInteractablesCollider.enabled = false;
			interactable.DragAndDrop.IsDragging = false;

			interactable.View.transform.DOLocalRotate (new Vector3 (0, 0, 60), .2f, RotateMode.Fast).SetEase (Ease.OutQuad);
			interactable.View.transform.DOMove (new Vector3 (56.55f, 1, -2.85f), .2f, false).SetEase (Ease.OutQuad);

			// POUR 1
			BulbGroup.GetChild(0).DOScale (Vector3.one, .2f).SetDelay(.8f).SetEase (Ease.OutBack);
			// Each pour tilts the bag to 80° at 0.2, 0.8 and 1.4s. When a tilt completes 0.2s
			// later, seed particles restart at that pour's spot.
			interactable.View.transform.DOLocalRotate (new Vector3 (0, 0, 80), .2f, RotateMode.Fast).SetDelay(.2f).OnComplete (() => {
				SetParticles (true, new Vector3 (56.1f, 0.75f, -2.85f));
			});
			interactable.View.transform.DOLocalRotate (new Vector3 (0, 0, 60), .2f, RotateMode.Fast).SetDelay(.4f);
			interactable.View.transform.DOMove (new Vector3 (57.55f, 1, -1.85f), .2f, false).SetEase (Ease.OutQuad).SetDelay(.6f);

			// POUR 2
			BulbGroup.GetChild (2).DOScale (Vector3.one, .2f).SetDelay(1.4f).SetEase (Ease.OutBack);
			interactable.View.transform.DOLocalRotate (new Vector3 (0, 0, 80), .2f, RotateMode.Fast).SetDelay(.8f).OnComplete (() => {
				SetParticles (true, new Vector3 (57.1f, 0.75f, -1.85f));
			});
			interactable.View.transform.DOLocalRotate (new Vector3 (0, 0, 60), .2f, RotateMode.Fast).SetDelay(1f);
			interactable.View.transform.DOMove (new Vector3 (58.55f, 1, -2.85f), .2f, false).SetEase (Ease.OutQuad).SetDelay(1.2f);

			// POUR 3
			BulbGroup.GetChild (4).DOScale (Vector3.one, .2f).SetDelay(2f).SetEase (Ease.OutBack);
			interactable.View.transform.DOLocalRotate (new Vector3 (0, 0, 80), .2f, RotateMode.Fast).SetDelay(1.4f).OnComplete (() => {
				SetParticles (true, new Vector3 (58.1f, 0.75f, -2.85f));
			});
			// The bag starts returning home at 1.8s, while its local pose resets over the same
			// span.
			interactable.View.transform.DOLocalRotate (new Vector3 (0, 0, 60), .2f, RotateMode.Fast).SetDelay(1.6f).OnComplete (interactable.DragAndDrop.ReturnToStartingPosition);
			BulbGroup.GetChild (1).DOScale (Vector3.one, .2f).SetDelay(2.1f).SetEase (Ease.OutBack);
			BulbGroup.GetChild (3).DOScale (Vector3.one, .2f).SetDelay(2.15f).SetEase (Ease.OutBack);
			BulbGroup.GetChild (5).DOScale (Vector3.one, .2f).SetDelay(2.2f).SetEase (Ease.OutBack);
			interactable.View.transform.DOLocalRotate (new Vector3 (10, -25, 0), .4f, RotateMode.Fast).SetEase (Ease.OutQuad).SetDelay(1.8f).OnComplete (() => {
				SeedsParticles.SetActive(false);
			});
			interactable.View.transform.DOLocalMove (new Vector3 (0, 0, 0), .4f, false).SetEase (Ease.OutQuad).SetDelay(1.8f);

			// The watering notice appears at 1.8s and the can bounces at 2.8s, after the pouring.
			NextStep ();

			return true;

		// WATERING
		} else if (interactable.InteractableType == InteractableType.WATERING_CAN && state == OrchardState.WAITING_WATER) {

			interactable.SetBusy(true);
			interactable.Rigidbody.useGravity = false;
			interactable.BetweenInteractablesCollider.enabled = false;
			interactable.DragAndDrop.IsDragging = false;

			// The tilt's OnStart turns on the water particles and the looping sound together.
			interactable.View.transform.DOLocalRotate (new Vector3 (0, 0, 50), .2f, RotateMode.Fast).SetEase (Ease.InOutQuad).OnStart (() => {
				WaterParticles.SetActive (true);
				PlayWateringSound();
			});
			interactable.View.transform.DOLocalMove (new Vector3 (0f, .5f, 0), .2f, false).SetEase (Ease.InOutQuad);

			// A zig-zag over the three planted spots at y = 1, each visited at two z values.
			Vector3[] wateringPath = new Vector3[6];
			wateringPath[0] = new Vector3(56.6f,1f,-2.8f);
			wateringPath[1] = new Vector3(56.6f,1f,-1.8f);
			wateringPath[2] = new Vector3(57.6f,1f,-1.8f);
			wateringPath[3] = new Vector3(57.6f,1f,-2.8f);
			wateringPath[4] = new Vector3(58.6f,1f,-2.9f);
			wateringPath[5] = new Vector3(58.6f,1f,-1.8f);
			// Takes 2.8s after a 0.2s delay, so the sound stops and the can heads home at 3.0s.
			// The resolution and red colour only shape the path and its gizmo.
			interactable.View.transform.DOPath (wateringPath, 2.8f, PathType.CatmullRom, PathMode.Ignore, 2, Color.red).SetDelay(.2f).SetEase (Ease.Linear).OnComplete (() => {
				StopWateringSound();
				interactable.DragAndDrop.ReturnToStartingPosition ();
			});
			interactable.View.transform.DOLocalRotate (new Vector3 (0, 0, 0), .4f, RotateMode.Fast).SetEase (Ease.OutQuad).SetDelay(2.6f).OnComplete (() => {
				WaterParticles.SetActive (false);
			});
			interactable.View.transform.DOLocalMove (new Vector3 (0, 0, 0), .4f, false).SetEase (Ease.OutQuad).SetDelay(3f);

			// Dispenser i and bulb i share the delay 0.5 + i × 0.46s; for example i = 2 gives
			// 1.42s. BulbGroup needs at least as many children as there are dispensers, or
			// GetChild fails.
			for (int i = 0; i < VeggieDispensers.Length; i++) {

				switch (seedType) {
				case SeedType.BEET:	
					BeetGroup.gameObject.SetActive(true);
					break;
				case SeedType.CARROT:
					CarrotGroup.gameObject.SetActive (true);
					break;
				case SeedType.LETTUCE:
					LettuceGroup.gameObject.SetActive (true);
					break;
				case SeedType.TURNIP:
					TurnipGroup.gameObject.SetActive (true);
					break;
				}

				VeggieDispensers [i].ShowView (seedType, .5f + i * .46f);
				BulbGroup.GetChild (i).DOScale (Vector3.zero, .4f).SetEase (Ease.OutExpo).SetDelay(.5f + i  *.46f);
			}
			// Zeroed here so removals from an earlier round cannot count toward this one.
			veggiesRemoved = 0;

			// Moves from watering to DONE, which clears the soil and shows notice 4 after 3s.
			NextStep ();

			return true;
		}

		return false;
	}

	/// <summary>
	/// The sixth counted removal calls NextStep from DONE, which hides the bulbs and returns the
	/// game to the shovel stage.
	/// </summary>
	public void OnVeggieRemoved () {
		veggiesRemoved++;

		if (veggiesRemoved >= 6) {
			NextStep ();
		}
	}

	/// <summary>
	/// Scaling to zero and rotating to 90° leaves each notice ready for ShowNotice's elastic swing
	/// back to zero.
	/// </summary>
	void HideNotices () {
		for (int i = 0; i < Notices.Length; i++) {
			Notices [i].DOScale (Vector3.zero, .2f);
			Notices [i].DOLocalRotate (new Vector3 (0, 0, 90), .2f);
		}
	}

	/// <summary>
	/// numNotice is 1-based, so notice 1 is Notices[0], and notices 1 to 4 need at least four
	/// entries.
	/// </summary>
	void ShowNotice (int numNotice, float delay) {
		Notices [numNotice - 1].DOScale (Vector3.one, .2f).SetDelay(delay).OnStart (PlayNoticeSound);
		Notices [numNotice - 1].DOLocalRotate (Vector3.zero, .7f, RotateMode.Fast).SetEase (Ease.OutElastic).SetDelay(delay);
	}

	/// <summary>
	/// Moves the state one stage along the cycle shovel, seeds, water, DONE and back to shovel.
	/// Each move first hides every notice and then schedules the next one.
	/// </summary>
	void NextStep () {
		HideNotices ();

		if (state == OrchardState.WAITING_SHOVEL) {
			state = OrchardState.WAITING_SEEDS;
			ShowNotice (2, 3f);

			// Each bag rises 0.3 in 0.1s and then drops back with a bounce. The four bags are
			// staggered 0.1s apart to draw the eye.
			Bag1View.DOLocalMoveY (.3f, .1f, false).SetDelay(4f);
			Bag1View.DOLocalMoveY (0f, .5f, false).SetDelay(4.1f).SetEase (Ease.OutBounce);

			Bag2View.DOLocalMoveY (.3f, .1f, false).SetDelay(4.1f);
			Bag2View.DOLocalMoveY (0f, .5f, false).SetDelay(4.2f).SetEase (Ease.OutBounce);

			Bag3View.DOLocalMoveY (.3f, .1f, false).SetDelay(4.2f);
			Bag3View.DOLocalMoveY (0f, .5f, false).SetDelay(4.3f).SetEase (Ease.OutBounce);

			Bag4View.DOLocalMoveY (.3f, .1f, false).SetDelay(4.3f);
			Bag4View.DOLocalMoveY (0f, .5f, false).SetDelay(4.4f).SetEase (Ease.OutBounce);
		} else if (state == OrchardState.WAITING_SEEDS) {
			state = OrchardState.WAITING_WATER;
			ShowNotice (3, 1.8f);

			WateringCanView.DOLocalMoveY (.3f, .1f, false).SetDelay(2.8f);
			WateringCanView.DOLocalMoveY (0f, .5f, false).SetDelay(2.9f).SetEase (Ease.OutBounce);
		} else if (state == OrchardState.WAITING_WATER) {
			// Soil tiles go back to zero scale so the next dig can grow them again.
			for (int i = 0; i < SoilGroup.childCount; i++) {
				SoilGroup.GetChild (i).localScale = Vector3.zero;
			}
			SoilGroup.gameObject.SetActive (false);
			state = OrchardState.DONE;
			ShowNotice (4, 3f);
		} else if (state == OrchardState.DONE) {
			// The bulbs were shrunk during watering; hiding the group keeps them out of view until
			// seeds are poured again.
			BulbGroup.gameObject.SetActive (false);
			state = OrchardState.WAITING_SHOVEL;
			ShowNotice (1, 1f);

			ShovelView.DOLocalMoveY (.3f, .1f, false).SetDelay(2f);
			ShovelView.DOLocalMoveY (0f, .5f, false).SetDelay(2.1f).SetEase (Ease.OutBounce);
		}
	}

	void PlayNoticeSound(){
		// Plays when a notice starts scaling in.
		Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.OnTapSound, SoundKitChannel.SFX_CHANNEL);
	}

	void PlayWateringSound(){
		wateringSoundSource = Singleton<GameManager>.instance.soundKit.PlayClip (Singleton<SceneSound>.instance.RunningWater, SoundKitChannel.SFX_CHANNEL);
		// Loops until the watering path completes and StopWateringSound ends it.
		wateringSoundSource.loop = true;
	}

	void PlayShovelSound(){
		Singleton<GameManager>.instance.soundKit.PlayClip (Singleton<SceneSound>.instance.DusterBroom, SoundKitChannel.SFX_CHANNEL);
	}

	void StopWateringSound(){
		// Null until watering has started once.
		if (wateringSoundSource != null) {
			wateringSoundSource.loop = false;
			wateringSoundSource.Stop ();
		}
	}

	/// <summary>
	/// Sets the starting look: soil hidden, bulbs flat, plants hidden and only notice 1 showing.
	/// </summary>
	void Start () {
		for (int i = 0; i < SoilGroup.childCount; i++) {
			SoilGroup.GetChild (i).localScale = Vector3.zero;
		}
		for (int i = 0; i < BulbGroup.childCount; i++) {
			// Bulbs are flattened to a height of zero so that scaling them to one makes them grow
			// upward.
			BulbGroup.GetChild(i).localScale = new Vector3 (1, 0, 1);
		}
		BeetGroup.gameObject.SetActive (false);
		CarrotGroup.gameObject.SetActive (false);
		LettuceGroup.gameObject.SetActive (false);
		TurnipGroup.gameObject.SetActive (false);
		HideNotices ();
		ShowNotice (1, 0f);
	}
}

/*
 * Plays the scripted opening in which the family arrives at the house. Awake caches three
 * components from each of the first six children of charactersGroup. Start then randomly picks
 * which adult slot, 0 or 1, is already at home, dresses everyone, hides the dock and seats that
 * adult on the sofa. When ShowIntroduction is called later, it freezes the physics of everyone
 * else, walks the other adult and both children in along tweened paths, places the baby and the
 * cat, swings the door and the camera, and plays the matching sounds. When the door has closed,
 * EndIntroduction closes the letterbox bars and brings back the dock. Start must run before
 * ShowIntroduction so that randomAdultAtHome and the seated adult are set.
 */
using System;
using DG.Tweening;
using ZenraNia;
using UnityEngine;

public class Introduction : MonoBehaviour
{

	public CharacterSelectionDockSlider dockSlider;
	public Transform charactersGroup;
	public Transform houseDoor;
	public Transform camera;
	public CaptureCharacter sofa;
	public CaptureCharacter catBed;

	/// <summary>
	/// Slot index 0 or 1 of the adult already sitting at home; the other adult in slots 0 to 1
	/// walks in.
	/// </summary>
	private int randomAdultAtHome;

	[Header("Clothes")]
	public Clothes FatherShirt2;
	public Clothes MotherDress2;
	public Clothes SonShirt2;
	public Clothes DaugtherDress2;

	/// <summary>
	/// Slot layout used by ShowIntroduction: 0 and 1 adults, 2 and 3 children, 4 baby, 5 cat; the
	/// arrays hold exactly six slots.
	/// </summary>
	private Interactable[] characterInteractables = new Interactable[6];
	private CharacterOutfit[] characterOutfits = new CharacterOutfit[6];
	private Character[] characters = new Character[6];

	public void ShowIntroduction()
	{
		GameUIManager.instance.ShowGameIntroBars();
		for (int i = 0; i < 6; i++)
		{
			// The adult at home keeps the physics that SetFirstAdult enabled. Everyone else is
			// made kinematic with colliders off, so the path tweens move them undisturbed until
			// StopChar, SetBaby or SetCat turns physics back on.
			if(i != randomAdultAtHome)
			{
				characterInteractables[i].Rigidbody.isKinematic = true;
				characterInteractables[i].Rigidbody.useGravity = false;
				characterInteractables[i].SurfaceCollider.enabled = false;
				characterInteractables[i].BetweenInteractablesCollider.enabled = false;
				characterInteractables[i].Rigidbody.detectCollisions = false;
			}
		}

		if (randomAdultAtHome == 0)
		{
			SetSecondAdult(characterInteractables[1]);
		}
		else
		{
			SetSecondAdult(characterInteractables[0]);
		}

		// A coin flip decides which child takes the long path that starts at once and which takes
		// the short path delayed by 2s.
		if (UnityEngine.Random.Range(0,2) == 0)
		{
			SetFirstChild(characterInteractables[2]);
			SetSecondChild(characterInteractables[3]);
		}
		else
		{
			SetFirstChild(characterInteractables[3]);
			SetSecondChild(characterInteractables[2]);
		}

		SetBaby(characterInteractables[4]);
		SetCat(characterInteractables[5]);

		// Timeline: the door opens from 1s to 2s. The first child walks 0 to 6s, the second child
		// 2 to 7s and the second adult 4 to 8s. The camera glides over 0 to 8s, and the door
		// closes from 8s to 9s, then EndIntroduction runs.
		houseDoor.DOLocalRotate(new Vector3(0, 90, 0), 1).SetDelay(1);
		houseDoor.DOLocalRotate(new Vector3(0, 0, 0), 1).SetDelay(8).OnComplete(EndIntroduction);

		camera.DOLocalMove(new Vector3(9.5f, 5, -9.7f),8).SetEase(Ease.InOutSine);
		camera.DOLocalRotate(new Vector3(22, 0, 0), 8).SetEase(Ease.InOutSine);
		PlayIntroSounds();

	}

	void EndIntroduction()
	{
		GameUIManager.instance.HideGameIntroBars();
		dockSlider.ShowDockAfterIntroduction();
	}

	void PlayIntroSounds()
	{
		// Cues land at 0.8s (knock), 1.8s (door open) and 8.6s (door close), lined up with the
		// door rotations above.
		DOTween.Sequence()
		.AppendInterval(0.8f)
		.AppendCallback(() =>
		{
			GameManager.instance.soundKit.PlayClip(SceneSound.instance.KnockDoor, SoundKitChannel.SFX_CHANNEL);
		})
		.AppendInterval(1)
		.AppendCallback(() =>
		{
			GameManager.instance.soundKit.PlayClip(SceneSound.instance.OpenIntroDoor, SoundKitChannel.SFX_CHANNEL);
		})
		.AppendInterval(6.8f)
		.AppendCallback(() =>
		{
			GameManager.instance.soundKit.PlayClip(SceneSound.instance.CloseIntroDoor, SoundKitChannel.SFX_CHANNEL);
		});
	}

	void SetBaby(Interactable character)
	{
		// The baby is placed directly rather than walked in, and physics is enabled at once.
		character.transform.localPosition = new Vector3(10.9f, 0, -3);
		character.Rigidbody.isKinematic = false;
		character.Rigidbody.useGravity = true;
		character.SurfaceCollider.enabled = true;
		character.BetweenInteractablesCollider.enabled = true;
		character.Rigidbody.detectCollisions = true;
		character.transform.localRotation = Quaternion.identity;
		character.InteractableCharacter.characterAnimation.ShowAnimation(CharacterAnimation.IDLE);
		character.InteractableCharacter.characterAnimation.ShowEyesNormal();
		SceneController.instance.GetRoom(1).OnCharacterJoined(character.InteractableCharacter);
		character.gameObject.SetActive(true);
	}

	void SetCat(Interactable character)
	{
		character.Rigidbody.isKinematic = false;
		character.Rigidbody.useGravity = true;
		character.SurfaceCollider.enabled = true;
		character.BetweenInteractablesCollider.enabled = true;
		character.Rigidbody.detectCollisions = true;
		character.transform.localRotation = Quaternion.identity;
		SceneController.instance.GetRoom(1).OnCharacterJoined(character.InteractableCharacter);
		character.gameObject.SetActive(true);
		// Physics is switched on before the cat is handed to the cat bed through the same drop
		// handler that a drag ends with.
		catBed.OnDragEndedOverThis(character);
	}

	void SetFirstAdult(Interactable character)
	{
		character.Rigidbody.isKinematic = false;
		character.Rigidbody.useGravity = true;
		character.SurfaceCollider.enabled = true;
		character.BetweenInteractablesCollider.enabled = true;
		character.Rigidbody.detectCollisions = true;
		character.transform.localRotation = Quaternion.identity;
		SceneController.instance.GetRoom(1).OnCharacterJoined(character.InteractableCharacter);
		character.gameObject.SetActive(true);
		// The adult at home is handed to the sofa through its drop handler, as if dragged there.
		sofa.OnDragEndedOverThis(character);
	}

	void SetSecondAdult(Interactable character)
	{
		Vector3[] waypoints = new Vector3[]
		{
			new Vector3(4.7f, 0f, -0.54f),
			new Vector3(6.124659f, 0f, 0.5868606f),
			new Vector3(6.48155f, 0f, 0.9144354f),
			new Vector3(6.787126f, 0f, 0.8731561f),
			new Vector3(6.853654f, 0f, 0.5797355f)
		};

		character.transform.localPosition = new Vector3(2.4f, 0f, 0);
		character.InteractableCharacter.characterAnimation.ShowEyesSmile();

		// Starting from (2.4, 0, 0), the path is a CatmullRom curve through the waypoints with
		// resolution 2, facing along the path. OnStart activates the character only after the 4s
		// delay, so it stays hidden until its turn.
		character.transform.DOLocalPath(waypoints, 4, PathType.CatmullRom, PathMode.Full3D, 2, Color.red)
			.SetLookAt(0.01f, Vector3.back)
			.SetDelay(4)
			.SetEase(Ease.Linear)
			.OnStart(() =>
		   {
			   character.gameObject.SetActive(true);
			   character.InteractableCharacter.characterAnimation.ShowAnimation(CharacterAnimation.WALK);
		   }).OnComplete(() =>
			{
			 	// StopChar brings back the physics that ShowIntroduction switched off once the
			 	// walk ends.
			 	StopChar(character);
			});

	}

	void SetFirstChild(Interactable character)
	{
		Vector3[] waypoints = new Vector3[]
		{
			new Vector3(4.7f, 0f, -0.54f),
			new Vector3(7.82f, 0f, 1.18f),
			new Vector3(9.47f, 0f, 1.72f),
			new Vector3(10.32f, 0f, 1.76f),
			new Vector3(10.64f, 0f, 1.58f),
			new Vector3(10.68f, 0f, 1.3f)
		};

		character.transform.localPosition = new Vector3(2.4f, 0f, 0);
		character.InteractableCharacter.characterAnimation.ShowEyesSmile();
		// No delay here: this child starts at once and takes 6s, the longest walk.
		character.transform.DOLocalPath(waypoints, 6, PathType.CatmullRom, PathMode.Full3D, 2, Color.red)
			.SetLookAt(0.01f, Vector3.back)
			.SetEase(Ease.Linear)
			.OnStart(() => {
				character.gameObject.SetActive(true);
				character.InteractableCharacter.characterAnimation.ShowAnimation(CharacterAnimation.WALK);

			}).OnComplete(() =>
			{
				StopChar(character);
			});
	}

	void SetSecondChild(Interactable character)
	{
		Vector3[] waypoints = new Vector3[]
		{
			new Vector3(4.7f, 0f, -0.54f),
			new Vector3(6.14f,0,-0.54f),
			new Vector3(7.17f,0,-0.75f),
			new Vector3(7.720f,0,-1.3f),
			new Vector3(7.77f,0,-1.83f) 
		};

		character.transform.localPosition = new Vector3(2.4f, 0f, 0);
		character.InteractableCharacter.characterAnimation.ShowEyesSmile();

		character.transform.DOLocalPath(waypoints, 5, PathType.CatmullRom, PathMode.Full3D, 2, Color.red)
			.SetLookAt(0.01f, Vector3.back)
			.SetDelay(2)
			.SetEase(Ease.Linear)
			.OnStart(() => {
				character.gameObject.SetActive(true);
				character.InteractableCharacter.characterAnimation.ShowAnimation(CharacterAnimation.WALK);
			}).OnComplete(() =>
			{
				StopChar(character);
			});
	}

	/// <summary>
	/// Shared end of every walk: it restores physics and colliders, resets the rotation left by the
	/// path's look-at, returns to idle with normal eyes, and registers the character with room 1 as
	/// the other setups do.
	/// </summary>
	void StopChar(Interactable character)
	{
		character.Rigidbody.isKinematic = false;
		character.Rigidbody.useGravity = true;
		character.SurfaceCollider.enabled = true;
		character.BetweenInteractablesCollider.enabled = true;
		character.Rigidbody.detectCollisions = true;
		character.transform.localRotation = Quaternion.identity;
		character.InteractableCharacter.characterAnimation.ShowAnimation(CharacterAnimation.IDLE);
		character.InteractableCharacter.characterAnimation.ShowEyesNormal();
		SceneController.instance.GetRoom(1).OnCharacterJoined(character.InteractableCharacter);
	}

	void Awake()
	{
		// Child order fixes the slot of each character; the arrays have six slots, so the group is
		// expected to have six children.
		for (int i = 0; i < charactersGroup.childCount; i++)
		{
			characterOutfits[i] = charactersGroup.GetChild(i).gameObject.GetComponent<CharacterOutfit>();
			characterInteractables[i] = charactersGroup.GetChild(i).gameObject.GetComponent<Interactable>();
			characters[i] = charactersGroup.GetChild(i).gameObject.GetComponent<Character>();
		}

	}

	void Start () {

		// The integer Random.Range excludes its upper bound, so this gives 0 or 1, and Range(0,3)
		// below gives 0, 1 or 2.
		randomAdultAtHome = UnityEngine.Random.Range(0,2);

		for(int i = 0; i < characterOutfits.Length; i++)
		{
			if(characterOutfits[i] != null)
			{
				characterOutfits[i].SetRandomEyeColor();
				characterOutfits[i].ToggleHairCut(true);
				characterOutfits[i].ToggleHairColor(true);
			}
		}

		// Slots 0 to 3 get base outfits, and slot 0 a beard; the random second outfits below may
		// then replace some of them.
		characterOutfits[0].ChangeOutfit(OutfitType.SHIRT1);
		characterOutfits[1].ChangeOutfit(OutfitType.DRESS1);
		characterOutfits[2].ChangeOutfit(OutfitType.SHIRT1);
		characterOutfits[3].ChangeOutfit(OutfitType.DRESS1);
		characterOutfits[0].ToggleBeard(true);



		for(int i = 0; i < characters.Length; i++)
		{
			// Both rolls are drawn for every character, even when unused. A kid gets the second
			// outfit with chance 1/2, and the baby gets one of three diapers with equal chance.
			int randomKidClothes = UnityEngine.Random.Range(0,2);
			int randomDiaper = UnityEngine.Random.Range(0,3);
			if(characters[i].CharacterType == CharacterType.Adult_Male)
			{
				// An adult male takes the second shirt only when slot 0 is at home; an adult
				// female takes the second dress only when slot 1 is.
				if (randomAdultAtHome == 0)
				{
					FatherShirt2.ChangeClothes(characters[i]);
				}
			}

			else if(characters[i].CharacterType == CharacterType.Adult_Female)
			{
				if (randomAdultAtHome == 1)
				{
					MotherDress2.ChangeClothes(characters[i]);
				}
			}

			else if(characters[i].CharacterType == CharacterType.Kid_Male && randomKidClothes == 0)
			{
				SonShirt2.ChangeClothes(characters[i]);
			}

			else if(characters[i].CharacterType == CharacterType.Kid_Female && randomKidClothes == 0)
			{
				DaugtherDress2.ChangeClothes(characters[i]);
			}

			else if(characters[i].CharacterType == CharacterType.Baby)
			{
				if(randomDiaper == 0)
				{
					characters[i].GetComponent<CharacterOutfit>().ChangeOutfit(OutfitType.DIAPER1);
				}
				else if (randomDiaper == 1)
				{
					characters[i].GetComponent<CharacterOutfit>().ChangeOutfit(OutfitType.DIAPER2);
				}
				else if (randomDiaper == 2)
				{
					characters[i].GetComponent<CharacterOutfit>().ChangeOutfit(OutfitType.DIAPER3);
				}
			}
		}
		// The dock stays hidden until EndIntroduction calls ShowDockAfterIntroduction.
		dockSlider.HideDockForIntroduction();
		SetFirstAdult(characterInteractables[randomAdultAtHome]);

	}
}

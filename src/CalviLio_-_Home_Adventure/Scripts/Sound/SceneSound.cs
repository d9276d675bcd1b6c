/*
 * Holds the scene's audio clips on one singleton component, so gameplay code can reach any sound
 * through SceneSound.instance without keeping its own references. The clips are assigned in the
 * Unity inspector and grouped by header into UI, generic, per-character, common and per-room sets.
 * The drag-and-drop code, for example, falls back to OnDrag and OnDrop here when an interactable
 * has no clip of its own.
 */
using UnityEngine;
using ZenraNia;

/// <summary>
/// SceneSound.instance, used by the drag code, is not declared here and comes from this Singleton
/// base.
/// </summary>
public class SceneSound : Singleton<SceneSound>
{
	[Header ("UI Sounds")]
	public AudioClip GenericButton;
	public AudioClip OpenWindow;
	public AudioClip CloseWindow;
	public AudioClip ParentalGateRightButton;
	public AudioClip ParentalGateWrongButton;
	public AudioClip ParentalGateSuccess;
	public AudioClip ChangeRoom;
	public AudioClip MoreApps;

	[Header ("Generic Sounds")] 
	public AudioClip CharacterDrinking;
	public AudioClip CharacterEating;
	public AudioClip CharacterSleeping;
    public AudioClip CatPurring;

    [Header ("Pickup Character Sounds")]
	public AudioClip FatherPickup;
	public AudioClip MotherPickup;
	public AudioClip SonPickup;
	public AudioClip DaughterPickup;
	public AudioClip BabyPickup;
    public AudioClip CatPickup;

	[Header ("Open Mouth Sounds")]
	public AudioClip FatherOpenMouth;
	public AudioClip MotherOpenMouth;
	public AudioClip SonOpenMouth;
	public AudioClip DaughterOpenMouth;

	[Header ("Change Clothes Sounds")]
	public AudioClip FatherChangeClothes;
	public AudioClip MotherChangeClothes;
	public AudioClip SonChangeClothes;
	public AudioClip DaughterChangeClothes;
	public AudioClip BabyChangeClothes;

	[Header ("Common Sounds")]
	public AudioClip OpenDoor;
	public AudioClip CloseDoor;
	public AudioClip OnTapSound;
	public AudioClip OnSuccess;
	public AudioClip OnCharacterCaptured;
	public AudioClip OnSmoke;
	public AudioClip OnDrag;
	public AudioClip OnDrop;
	public AudioClip RunningWater;   
	public AudioClip WaterSplash;    
	public AudioClip OnFaucetTap;

	[Space (20f)]
	[Space (6f)]
	[Header (" Room 1 - Frontyard")]
	public AudioClip OnTapOnTree;
	public AudioClip KidOnTricycle;
	public AudioClip MailboxLidUp;
	public AudioClip MailboxLidDown;
	public AudioClip FountainWater;
	public AudioClip BirdHouseBoing;
	public AudioClip BirdHouseLeavesImpact;
	public AudioClip BirdHouseComeBack;
	public AudioClip BirdHouseRotate;
	public AudioClip BirdHouseMoving;
	public AudioClip BirdHouseBirdSinging;

	[Space (6f)]
	[Header (" Room 2 - Livingroom")]
	public AudioClip OnSkateRolling;
	public AudioClip KnockDoor;
	public AudioClip OpenIntroDoor;
	public AudioClip CloseIntroDoor;
	public AudioClip PhoneConversation;
	public AudioClip PhoneRing;
	public AudioClip DusterBroom;       

	[Space (6f)]
	[Header (" Room 3 - Kitchen")]
	public AudioClip OnLiquidRefill;
    public AudioClip OnFoodRefill;
	public AudioClip JarRefill;
	public AudioClip OnOvenFinished;
	public AudioClip CatFoodRefill;
	public AudioClip Cooking;
	public AudioClip Dish;
	public AudioClip ToasterDown;
	public AudioClip ToasterUp;
	public AudioClip MetalicDoorOpen;
	public AudioClip MetalicDoorClose;
	public AudioClip OpenDrawer;

	[Space (6f)]
	[Header (" Room 4 - Kids Room")]
	public AudioClip OnTapAlarmClock;
	public AudioClip RocketPrepare;
	public AudioClip RocketLaunch;
	public AudioClip RocketFloor;

	[Space (6f)]
	[Header (" Room 5 - Bedroom")]
	public AudioClip BedRocking;

	[Space (6f)]
	[Header (" Room 6 - Bathroom")]
	public AudioClip OnTapSoap;
	public AudioClip ToiletFlush;
	public AudioClip HairDryer;
	public AudioClip Shaver;
	public AudioClip BrushingTeeth;
	public AudioClip WashingMachine;
	public AudioClip WashingMachineEnd;

	[Space (6f)]
	[Header (" Room 7 - Backyard")]
	public AudioClip GuitarChord;
	public AudioClip Stretch;
}

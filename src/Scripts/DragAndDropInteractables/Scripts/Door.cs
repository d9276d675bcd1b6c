/*
 * Opens and closes a hinged door or sliding drawer when tapped. Each change rotates the door
 * transform with DOTween, and for drawers also moves it, plays a sound, toggles detector objects
 * that belong to the open state, and moves and resizes this object's own transform to the open or
 * closed layout. IsDoorOpen is the only state. TapOnDoor and ForceCloseDoor update it first, then
 * refresh the detectors and the touch transform, notify an optional IDoorEvents component on the
 * same object, and only then start the animations. Start applies the layout for the initial closed
 * state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Door : MonoBehaviour, IPointerClickHandler {

    [Header("Door Root Transform")]
	public Transform DoorTransform;
	[Header("Angle When Open and Closed")]
	public Vector3 DoorOpenedAngle = new Vector3(0, 90, 0);
	public Vector3 DoorClosedAngle = new Vector3(0, 0, 0);

	public Vector3 DrawerPositionOpened = new Vector3(0, 0, 0);
	public Vector3 DrawerPositionClosed = new Vector3(0, 0, 0);

	[Header("Shelves Detectors")]
	[Tooltip("To be activated/deactivated when door is open or closed")]
	public GameObject[] DetectorsActivatedWhenOpened;

	[Header("Collider Positions")]
	public Vector3 ColliderScaleOpen;
	public Vector3 ColliderScaleClosed;
	public Vector3 ColliderPositionOpen;
	public Vector3 ColliderPositionClosed;

	public bool OutBack = true;
	public bool IsDrawer;

	[Header("Door Sounds")]
	public AudioClip OnDoorOpenClip;
	public AudioClip OnDoorClosedClip;

	private BoxCollider2D openCloseDoorCollider;

	private Tweener doorTweener;
	private Tweener drawerTweener;
	private IDoorEvents doorEvents;

	private bool IsDoorOpen = false;

	public void TapOnDoor()
	{
		// Killing the running tweens lets a quick second tap reverse from the current pose instead
		// of fighting the previous animation.
		if (doorTweener != null)
			doorTweener.Kill();

		if (drawerTweener != null)
			drawerTweener.Kill();

		Vector3 rot = DoorTransform.localRotation.eulerAngles;
		Vector3 pos = DoorTransform.localPosition;

		if (IsDoorOpen)
		{
			IsDoorOpen = false;
			rot = DoorClosedAngle;
			pos = DrawerPositionClosed;

			// A clip set on this door overrides the scene's shared close sound, and the same rule
			// applies to opening below.
			if (OnDoorClosedClip != null)
				ZenraNia.Singleton<GameManager>.instance.soundKit.PlayClip(OnDoorClosedClip, ZenraNia.SoundKitChannel.SFX_CHANNEL);
			else
				ZenraNia.Singleton<GameManager>.instance.soundKit.PlayClip(ZenraNia.Singleton<SceneSound>.instance.CloseDoor, ZenraNia.SoundKitChannel.SFX_CHANNEL);
		}
		else
		{
			IsDoorOpen = true;
			rot = DoorOpenedAngle;
			pos = DrawerPositionOpened;

			if (OnDoorOpenClip != null)
				ZenraNia.Singleton<GameManager>.instance.soundKit.PlayClip(OnDoorOpenClip, ZenraNia.SoundKitChannel.SFX_CHANNEL);
			else
				ZenraNia.Singleton<GameManager>.instance.soundKit.PlayClip(ZenraNia.Singleton<SceneSound>.instance.OpenDoor, ZenraNia.SoundKitChannel.SFX_CHANNEL);
		}

		// The state is flipped before these calls because both of them read IsDoorOpen.
		SetCollidersActivatedWhenOpened();
		SetTouchColliderTransform();

		if (doorEvents != null)
			doorEvents.OnDoorChanged(IsDoorOpen);

        // Opening takes 0.5 s with an overshooting OutBack ease, or 0.4 s with OutQuint when
        // OutBack is off, while closing always takes 0.3 s with no overshoot.
        if (IsDoorOpen)
        {
			if (OutBack)
				doorTweener = DoorTransform.DOLocalRotate(rot, 0.5f).SetEase(Ease.OutBack);
			else
				doorTweener = DoorTransform.DOLocalRotate(rot, 0.4f).SetEase(Ease.OutQuint);
        }
		else
			doorTweener = DoorTransform.DOLocalRotate(rot, 0.3f).SetEase(Ease.InOutQuad);

		// Drawers also slide the same transform, and the rotation tween above still runs for them.
		if (IsDrawer)
			drawerTweener = DoorTransform.DOLocalMove(pos, 0.3f).SetEase(Ease.OutQuint);
	}

	void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
	{
		TapOnDoor();
	}

	/// <summary>
	/// Closes even when the door is already closed, so the close sound and OnDoorChanged(false) are
	/// still sent.
	/// </summary>
	public void ForceCloseDoor()
	{
		if (doorTweener != null)
			doorTweener.Kill();

		if (drawerTweener != null)
			drawerTweener.Kill();

		if (OnDoorClosedClip != null)
			ZenraNia.Singleton<GameManager>.instance.soundKit.PlayClip(OnDoorClosedClip, ZenraNia.SoundKitChannel.SFX_CHANNEL);
		else
			ZenraNia.Singleton<GameManager>.instance.soundKit.PlayClip(ZenraNia.Singleton<SceneSound>.instance.CloseDoor, ZenraNia.SoundKitChannel.SFX_CHANNEL);
		
		IsDoorOpen = false;
		SetCollidersActivatedWhenOpened();
		SetTouchColliderTransform();

		if (doorEvents != null)
			doorEvents.OnDoorChanged(IsDoorOpen);

		doorTweener = DoorTransform.DOLocalRotate(DoorClosedAngle, 0.3f).SetEase(Ease.InOutQuad);

		if (IsDrawer)
			drawerTweener = DoorTransform.DOLocalMove(DrawerPositionClosed, 0.3f).SetEase(Ease.OutQuint);
	}

	public bool GetIfDoorOpen()
	{
		return IsDoorOpen;
	}

	/// <summary>
	/// Moves and scales this component's own transform, not DoorTransform, using local values
	/// relative to its parent.
	/// </summary>
	private void SetTouchColliderTransform()
	{
		if (IsDoorOpen)
		{
			transform.localPosition = ColliderPositionOpen;
			transform.localScale = ColliderScaleOpen;
		}
		else
		{
			transform.localPosition = ColliderPositionClosed;
			transform.localScale = ColliderScaleClosed;
		}
	}

	private void SetCollidersActivatedWhenOpened()
	{
		// The active state of each detector mirrors IsDoorOpen.
		for (int i = 0; i < DetectorsActivatedWhenOpened.Length; i++)
			DetectorsActivatedWhenOpened[i].SetActive(IsDoorOpen);
	}

	private void Start()
	{
		SetCollidersActivatedWhenOpened();
		SetTouchColliderTransform();
		// The listener is looked up after the initial layout calls, so no OnDoorChanged is sent at
		// startup.
		doorEvents = GetComponent<IDoorEvents>();
	}
}

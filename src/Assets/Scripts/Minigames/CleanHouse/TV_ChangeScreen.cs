/*
 * Each click advances to the next screen object, wrapping after the last, and plays a drop sound.
 * It also shows tap particles at a fixed world point projected to screen space.
 */
using DG.Tweening;
using ZenraNia;
using UnityEngine;
using UnityEngine.EventSystems;

public class TV_ChangeScreen : MonoBehaviour, IPointerClickHandler
{
	public GameObject[] Screens;
	int numChannel;
	#region IPointerClickHandler implementation

	public void OnPointerClick (PointerEventData eventData)
	{
		numChannel++;
		if (numChannel >= Screens.Length) {
			numChannel = 0;
		}
		GameManager.instance.soundKit.PlayClip (SceneSound.instance.OnDrop, SoundKitChannel.SFX_CHANNEL);
		SetTVChannel ();
		ZenraNia.Singleton<EffectsController>.instance.ShowTapParticles (Camera.main.WorldToScreenPoint (new Vector3 (9.5f, 1.4f, 3)));
	}

	#endregion

	void SetTVChannel ()
	{
		// Activates only the screen at numChannel and deactivates all others.
		for (int i = 0; i < Screens.Length; i++) {
			Screens [i].SetActive (i == numChannel);
		}
	}
	// Use this for initialization
	void Start ()
	{
		numChannel = 0;
		SetTVChannel ();
	}
}

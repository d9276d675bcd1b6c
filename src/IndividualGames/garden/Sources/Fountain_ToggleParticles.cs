/*
 * Toggles a fountain's particle object on tap and keeps a looping water sound in step with it.
 * isActive starts true, so Start plays the loop silently (volume 0) and registers it with the room
 * controller. Each tap flips the state and the particles. SetSound then either starts a new
 * audible loop and registers it, or unregisters, stops and unloops the current one.
 */
using ZenraNia;
using UnityEngine;
using UnityEngine.EventSystems;

public class Fountain_ToggleParticles : MonoBehaviour, IPointerClickHandler {
	public GameObject FountainParticles;
	public RoomController roomController;
	
	private AudioSource runningWaterSource;
	
	private bool isActive = true;
	
	void IPointerClickHandler.OnPointerClick (PointerEventData eventData) {
	    isActive = !isActive;
	    
	    FountainParticles.SetActive (isActive);
	    EffectsController.instance.ShowTapParticles(eventData.position);
        GameManager.instance.soundKit.PlayClip (SceneSound.instance.OnDrag, SoundKitChannel.SFX_CHANNEL);
        
        // Called after isActive is flipped, so it follows the new state.
        SetSound();
	}
	
	void SetSound(bool isStart = false)
	{
	    if (isActive)
	    {
            // Each activation asks for a new source and replaces the stored one. Turning off stops
            // whichever source the last activation stored.
            runningWaterSource = GameManager.instance.soundKit.PlayClip (SceneSound.instance.FountainWater, SoundKitChannel.SFX_CHANNEL);
    	    roomController.AddAudioSource(runningWaterSource);

            runningWaterSource.loop = true;

            // The first loop at Start is silent; only a tap turns on an audible one.
            if (isStart)
                runningWaterSource.volume = 0;
            else
                runningWaterSource.volume = 1;
        }
        else
        {
            roomController.RemoveAudioSource(runningWaterSource);
            runningWaterSource.loop = false;
            runningWaterSource.Stop();
        }
    }
	
	private void Start () {
	    SetSound(true);
	}
}

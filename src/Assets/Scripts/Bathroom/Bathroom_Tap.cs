/*
 * Toggles running water when the tap is clicked. Each click flips IsRunningWater, shows or hides
 * the Water object and plays a faucet sound. Turning on starts a looping water sound registered
 * with RoomController, and turning off removes and stops it. Either way the tap handle spins half
 * a turn.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Bathroom_Tap : MonoBehaviour, IPointerClickHandler
{
    public GameObject Water;
    public GameObject Tap;
    public RoomController RoomController;

    public bool IsRunningWater { get; private set; }
    private AudioSource runningWaterSource;

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        OnTap(this, System.EventArgs.Empty);
    }

    public void OnTap(object obj, System.EventArgs ev)
    {
        // The flip comes first so every later step reads the new state.
        IsRunningWater = !IsRunningWater;
        Water.SetActive(IsRunningWater);
        float angle = 0;

        GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnFaucetTap);

        if (IsRunningWater)
        {
            angle = -180;

            runningWaterSource = GameManager.instance.soundKit.PlayClip(SceneSound.instance.RunningWater);
            RoomController.AddAudioSource(runningWaterSource);
            runningWaterSource.loop = true;
        }
        else
        {
            angle = 180;

            if(runningWaterSource != null)
            {
                RoomController.RemoveAudioSource(runningWaterSource);
                runningWaterSource.loop = false;
                runningWaterSource.Stop();
            }
        }

        // LocalAxisAdd adds to the current rotation, so -180 when turning on and +180 when turning
        // off bring the handle back to where it started.
        Tap.transform.DOLocalRotate(new Vector3(0, 0, angle), 1, RotateMode.LocalAxisAdd).SetEase(Ease.OutQuint);

    }
    // Use this for initialization
    void Start()
    {
        Water.SetActive(IsRunningWater);

    }

}

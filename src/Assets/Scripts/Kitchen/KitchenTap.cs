/*
 * Toggles the kitchen faucet on click. The water object, the receiver collider and a looping water
 * sound all follow IsRunningWater, and the tap handle turns half a turn each way.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using ZenraNia;

public class KitchenTap : MonoBehaviour, IPointerClickHandler {
    public BoxCollider KitchenReceiver;
    public GameObject Water;
    public GameObject Tap;
    public RoomController RoomController;
    public GameObject TouchDetector;

    public bool IsRunningWater { get; private set; }

    AudioSource runningWaterSource;

    void IPointerClickHandler.OnPointerClick (PointerEventData eventData) {
        IsRunningWater = !IsRunningWater;

        // The receiver collider is on only while the water runs.
        KitchenReceiver.enabled = IsRunningWater;
        Water.SetActive(IsRunningWater);

        float finalAngle = 0;

        Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.OnFaucetTap, SoundKitChannel.SFX_CHANNEL);

        if (IsRunningWater) {
            finalAngle = -180;

            runningWaterSource = Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.RunningWater, SoundKitChannel.SFX_CHANNEL);
            // The looping source is handed to RoomController here and removed again when the tap
            // closes.
            RoomController.AddAudioSource(runningWaterSource);
            runningWaterSource.loop = true;
        }
        else {
            finalAngle = 180;

            if (runningWaterSource != null) {
                RoomController.RemoveAudioSource(runningWaterSource);
                runningWaterSource.loop = false;
                runningWaterSource.Stop();
            }
        }

        // LocalAxisAdd adds -180 on opening and +180 on closing, so each open/close pair returns
        // the handle to its starting angle.
        Tap.transform.DOLocalRotate(new Vector3(0, 0, finalAngle), 1, RotateMode.LocalAxisAdd).SetEase(Ease.OutQuint);
    }

    void Start () {
        Water.SetActive(IsRunningWater);
    }
}

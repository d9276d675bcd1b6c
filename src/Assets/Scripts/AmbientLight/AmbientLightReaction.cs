/*
 * Keeps the target object's active state in step with the ambient light. On enable it copies the
 * current AmbientLight.LightIsTurnedOn flag, and while enabled it follows the turn-on and turn-off
 * messages received through MessageKit.
 */
using UnityEngine;
using ZenraNia;

public class AmbientLightReaction : MonoBehaviour {

    public GameObject target;

    private void CheckLightState()
    {
        target.SetActive(AmbientLight.LightIsTurnedOn);
    }

    void TurnOnLights()
    {
        target.SetActive(true);
    }

    void TurnOffLights()
    {
        target.SetActive(false);
    }

    void OnEnable()
    {
        MessageKit.AddObserver(AmbientLight.AmbientLightTurnOnMessage, TurnOnLights);
        MessageKit.AddObserver(AmbientLight.AmbientLightTurnOffMessage, TurnOffLights);
        // Syncs right after subscribing, so a light change made while this component was disabled
        // is still picked up.
        CheckLightState();
    }

    void OnDisable()
    {
        MessageKit.RemoveObserver(AmbientLight.AmbientLightTurnOnMessage, TurnOnLights);
        MessageKit.RemoveObserver(AmbientLight.AmbientLightTurnOffMessage, TurnOffLights);
    }

    void OnDestroy()
    {
        MessageKit.RemoveObserver(AmbientLight.AmbientLightTurnOnMessage, TurnOnLights);
        MessageKit.RemoveObserver(AmbientLight.AmbientLightTurnOffMessage, TurnOffLights);
    }
}

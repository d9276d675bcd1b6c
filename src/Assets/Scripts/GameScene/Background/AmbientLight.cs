/*
 * Drives the room's lighting from a day-time value. UpdateLight samples a gradient and curves to
 * set the ambient colour, the directional and point lights and the glow material's alpha, and
 * posts a MessageKit message when the value crosses hourToTurnOnLights. It then refreshes the
 * curtain and outdoor sunbeam alphas. The value is stored in actualDayTime before the curtain loop
 * because Curtains reads it there. Start caches the glow material and applies a day-time of 1.
 */
using UnityEngine;
using DG.Tweening;
using ZenraNia;

public class AmbientLight : MonoBehaviour
{
    public static bool LightIsTurnedOn { get; private set; }
    public static readonly int AmbientLightTurnOnMessage = 100001;
    public static readonly int AmbientLightTurnOffMessage = 100002;

    public Gradient ambientColor;
    public Light directionalLight;

    public Light pointLight;
    public GameObject glow;

    public AnimationCurve lightRotation;
    public AnimationCurve lightIntensity;
    public AnimationCurve glowIntensity;

    [Range(0, 1)]
    public float hourToTurnOnLights;

    public Curtains[] curtains;

    public ParticleSystem[] outdoorSunbeams;

    private Material glowMaterial;

    [HideInInspector]
    public float actualDayTime = 1f;

    public void UpdateLight(float dayTime)
    {
        RenderSettings.ambientLight = ambientColor.Evaluate(dayTime);

        // A curve value of 0.5 gives a pitch of 40 degrees; the yaw is fixed at 60.
        directionalLight.transform.eulerAngles = new Vector3(lightRotation.Evaluate(dayTime) * 80.0f, 60.0f, 0);
        directionalLight.intensity = lightIntensity.Evaluate(dayTime);

        pointLight.intensity = glowIntensity.Evaluate(dayTime) * 8;
        Color c = glowMaterial.GetColor("_TintColor");
        c.a = glowIntensity.Evaluate(dayTime);
        glowMaterial.SetColor("_TintColor", c);

        // The static flag lets each message be posted only once per crossing; a value exactly
        // equal to the threshold changes nothing.
        if (dayTime > hourToTurnOnLights && !LightIsTurnedOn)
        {
            MessageKit.Post(AmbientLightTurnOnMessage);
            LightIsTurnedOn = true;
        }
        else if (dayTime < hourToTurnOnLights && LightIsTurnedOn)
        {
            MessageKit.Post(AmbientLightTurnOffMessage);
            LightIsTurnedOn = false;
        }

        actualDayTime = dayTime;

        for (int i = 0; i < curtains.Length; i++)
        {
            curtains[i].SetSunbeamAlpha();
        }

        for (int i = 0; i < outdoorSunbeams.Length; i++)
        {
            Color color = outdoorSunbeams[i].startColor;
            color.a = 0.11f * (1f - actualDayTime);
            outdoorSunbeams[i].startColor = color;
        }
    }

    void Start()
    {
        glowMaterial = glow.GetComponent<MeshRenderer>().sharedMaterial;
        UpdateLight(1f);
    }
}

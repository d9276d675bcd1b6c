/*
 * Controls two curtain halves whose x scale is nudged by drag deltas and clamped between 0.2
 * (open) and 1 (closed), and dims a sunbeam particle system as they close. SetSunbeamAlpha
 * combines both scales with AmbientLight.actualDayTime, so it runs after every scale change, from
 * Start and from AmbientLight.
 */
using UnityEngine;
using ZenraNia;

public class Curtains : MonoBehaviour
{
    public AmbientLight ambientLight;

    public Transform LeftCurtainView;
    public Transform RightCurtainView;

    public ParticleSystem Sunbeam;

    private AudioSource soundSource;

    private const float minLightIntensity = 0.5f;
    private const float maxLightIntensity = 0.9f;

    private Vector3 openCurtainScale = new Vector3(0.2f, 1f, 1f);

    public void OnLeftCurtainTouchDown(float touchDelta)
    {
        Vector3 scale = LeftCurtainView.transform.localScale;
        scale.x = scale.x + touchDelta * 0.5f;
        scale.x = Mathf.Clamp(scale.x, 0.2f, 1f);
        LeftCurtainView.transform.localScale = scale;

        SetSunbeamAlpha();
    }

    public void OnRightCurtainTouchDown(float touchDelta)
    {
        Vector3 scale = RightCurtainView.transform.localScale;
        scale.x = scale.x + touchDelta * -0.5f;
        scale.x = Mathf.Clamp(scale.x, 0.2f, 1f);
        RightCurtainView.transform.localScale = scale;

        SetSunbeamAlpha();
    }

    public void SetSunbeamAlpha()
    {
        float m = 0.25f;
        // Both open (0.2) gives 0.9; both closed (1) gives 0.9 - 0.2 - 0.2 = 0.5, so the value
        // spans exactly the min-to-max range and alpha runs from 0.098 down to 0.
        float globalLightIntensity = maxLightIntensity - (LeftCurtainView.transform.localScale.x - 0.2f) * m - (RightCurtainView.transform.localScale.x - 0.2f) * m;

        if (Sunbeam != null)
        {
            Color c = Sunbeam.startColor;
            c.a = ((globalLightIntensity - minLightIntensity) * 0.098f) / (maxLightIntensity - minLightIntensity);

            // Scaling by 1 - actualDayTime means the beam is invisible at day-time 1.
            c.a = c.a * (1f - ambientLight.actualDayTime);
            Sunbeam.startColor = c;
        }
    }

    void Start()
    {
        LeftCurtainView.transform.localScale = openCurtainScale;
        RightCurtainView.transform.localScale = openCurtainScale;
        SetSunbeamAlpha();
    }
}

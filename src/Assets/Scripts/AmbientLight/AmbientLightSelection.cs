/*
 * Drives a collapsible horizontal slider that sets the ambient light level. The knob's local x,
 * between minSlide and maxSlide, maps to a 0–1 value that tints the knob through the gradient and
 * is passed to AmbientLight.UpdateLight. The slider starts collapsed, showing only its icon and
 * the tap detector. A tap expands it and swaps in the drag detector. Three seconds after
 * expanding, or after a drag ends, a DOTween sequence collapses it again.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using ZenraNia;

public class AmbientLightSelection : MonoBehaviour
{
    /// <summary>
    /// Knob local-x limits: UpdateLight maps -0.75 to 0 and -0.25 to 1, so the midpoint -0.5 gives
    /// 0.5.
    /// </summary>
    private const float minSlide = -0.75f, maxSlide = -0.25f;
    private const float timeToCollapse = 3.0f;

    public AmbientLight ambientLight;

    public Transform sliderGroup;
    public Transform sliderKnobTransform;
    public Transform topRightAnchor;

    public SpriteRenderer sliderIcon;
    public SpriteRenderer sliderBackground;
    public SpriteRenderer sliderKnobWhite;
    public SpriteRenderer sliderKnobColor;

    public Gradient knobColor;

    public GameObject tapDetector;
    public GameObject knobDragDetector;

    readonly Color alphaColor = new Color(1, 1, 1, 0);

    bool isCollapsed = true;

    Tween countDownToCollapseTween;

    float lastTouchX;

    /// <summary>
    /// Snaps the whole panel to local x 1.0 at once, with no tween; Show slides it back to 0.
    /// </summary>
    public void Hide()
    {
        Vector3 finalPosition = transform.localPosition;
        finalPosition.x = 1.0f;
        transform.localPosition = finalPosition;
    }

    public void Show()
    {
        transform.DOLocalMoveX(0, 0.4f).SetDelay(0.1f);
    }

    void UpdateLight(bool isStart = false)
    {
        float posX = sliderKnobTransform.localPosition.x;
        float normalValueX = (posX - minSlide) / (maxSlide - minSlide);
        // At start the knob position is ignored and the light is driven to the low end, value 0.
        if (isStart)
            normalValueX = 0;

        sliderKnobColor.color = knobColor.Evaluate(normalValueX);
        ambientLight.UpdateLight(normalValueX);
    }

    public void OnTouchStart(PointerEventData eventData)
    {
        if (countDownToCollapseTween != null)
            countDownToCollapseTween.Kill();
        

        // Depth from the camera to the point the press hit, so ScreenToWorldPoint returns a point
        // in that plane.
        float z = eventData.pointerPressRaycast.worldPosition.z - Camera.main.transform.position.z;
        Vector3 currentPosition = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, z));

        lastTouchX = currentPosition.x;
    }

    public void OnTouch(PointerEventData eventData)
    {
        float z = eventData.pointerPressRaycast.worldPosition.z - Camera.main.transform.position.z;
        Vector3 currentPosition = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, z));

        Vector3 knobPosition = sliderKnobTransform.localPosition;

        // The knob moves by half the finger's world-space x delta and is then clamped to the slide
        // range. Updating lastTouchX means each call applies only the new movement.
        knobPosition.x += (currentPosition.x - lastTouchX) * 0.5f;
        knobPosition.x = Mathf.Max(knobPosition.x, minSlide);
        knobPosition.x = Mathf.Min(knobPosition.x, maxSlide);

        sliderKnobTransform.localPosition = knobPosition;

        lastTouchX = currentPosition.x;
        UpdateLight();
    }

    public void OnTouchEnd(PointerEventData eventData)
    {
        UpdateLight();
        
        // OnTouchStart kills this countdown, so the slider collapses only 3 s after the last
        // release.
        countDownToCollapseTween = DOTween.Sequence().AppendInterval(timeToCollapse).AppendCallback(() =>
        {
            Collapse();
        });
    }

    public void OnTap()
    {
        if (isCollapsed)
            Expand();
    }

    void Collapse()
    {
        isCollapsed = true;
        sliderGroup.DOLocalMoveX(0.7f, 0.4f);

        sliderBackground.DOFade(0, 0.3f);
        sliderKnobWhite.DOFade(0, 0.3f);
        sliderKnobColor.DOFade(0, 0.3f);
        // Detectors are swapped back only when the icon fade completes, so the drag detector stays
        // active during the collapse animation.
        sliderIcon.DOFade(1, 0.3f).SetDelay(0.1f).OnComplete(() =>
        {
            ActivateTouch();
        });
    }

    void Expand()
    {
        
        isCollapsed = false;
        // Swaps detectors at once on expand, unlike Collapse, which waits for its fade.
        ActivateTouch();

        sliderGroup.DOLocalMoveX(0, 0.4f).SetEase(Ease.OutQuint);
        sliderIcon.DOFade(0, 0.3f).SetEase(Ease.OutQuint);

        sliderBackground.DOFade(1, 0.3f).SetDelay(0.1f);
        sliderKnobWhite.DOFade(1, 0.3f).SetDelay(0.1f);
        sliderKnobColor.DOFade(1, 0.3f).SetDelay(0.1f);

        if (countDownToCollapseTween != null)
            countDownToCollapseTween.Kill();

        countDownToCollapseTween = DOTween.Sequence().AppendInterval(timeToCollapse).AppendCallback(() =>
        {
            Collapse();
        });
    }

    void ActivateTouch()
    {
        tapDetector.SetActive(isCollapsed);
        knobDragDetector.SetActive(!isCollapsed);
    }
        
    // Use this for initialization
    void Start()
    {
        // Places the anchor at the viewport's top-right corner, 5.5 units in front of the main
        // camera.
        topRightAnchor.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 5.5f));

        sliderGroup.localPosition = new Vector3(0.7f, 0f, 0f);


        sliderBackground.color = alphaColor;
        sliderKnobWhite.color = alphaColor;
        sliderKnobColor.color = alphaColor;

        isCollapsed = true;
        
        UpdateLight(true);
        ActivateTouch();
    }
}

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Game main title controller.
/// </summary>
public class GameTitleController : MonoBehaviour
{
    /// <summary>
    /// The first smoke image transform.
    /// </summary>
    public RectTransform Smoke1Transform;

    /// <summary>
    /// The first smoke image component.
    /// </summary>
    public Image Smoke1Image;

    /// <summary>
    /// The second smoke image transform.
    /// </summary>
    public RectTransform Smoke2Transform;

    /// <summary>
    /// The second smoke image component.
    /// </summary>
    public Image Smoke2Image;

    /// <summary>
    /// The "Sweet" image transform.
    /// </summary>
    public RectTransform SweetTransform;

    /// <summary>
    /// The "Home" image transform.
    /// </summary>
    public RectTransform HomeTransform;

    /// <summary>
    /// The "Story" image transform.
    /// </summary>
    public RectTransform StoriesTransform;

    /// <summary>
    /// The "Story" image.
    /// </summary>
    public Image StoriesImage;

    /// <summary>
    /// The button "Play" image transform.
    /// </summary>
    public RectTransform ButtonPlayTransform;

    /// <summary>
    /// The button "Play" image.
    /// </summary>
    public Image ButtonPlayImage;

    /// <summary>
    /// The timer animation.
    /// </summary>
    private Tween timerAnimation;

    /// <summary>
    /// Shows this instance.
    /// </summary>
    public void Show()
    {
        // Reset before activating so the object never shows a frame in its previous state.
        ResetAll();
        gameObject.SetActive(true);

        // Animate and show texts and button
        SweetTransform.DOScale(new Vector3(1, 1, 1), 0.4f).SetEase(Ease.OutBack).SetDelay(0.2f);
        HomeTransform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack).SetDelay(0.1f);
        StoriesTransform.DOScale(new Vector3(1, 1, 1), 0.3f).SetEase(Ease.OutQuad).SetDelay(0.5f);
        StoriesTransform.DOLocalJump(new Vector3(0, -90, 0), 20, 1, 0.4f).SetEase(Ease.OutQuad).SetDelay(0.5f);
        StoriesImage.DOFade(1, 0.3f).SetEase(Ease.OutQuad).SetDelay(0.5f);
        ButtonPlayImage.DOFade(1, 0.5f).SetEase(Ease.OutQuad).SetDelay(0.8f);

        // Animate smokes
        Smoke1Transform.DOKill();
        // Old smoke tweens and the pending timer are killed so that calling Show again does not
        // stack extra smoke loops.
        Smoke2Transform.DOKill();
        if (this.timerAnimation != null)
        {
            this.timerAnimation.Kill();
            this.timerAnimation = null;
        }

        Smoke1Anim();
        // The second smoke loop starts 1 s after the first, so the two puffs alternate.
        this.timerAnimation = DOTween.Sequence().AppendInterval(1).AppendCallback(Smoke2Anim);
    }

    /// <summary>
    /// Resets all.
    /// </summary>
    private void ResetAll()
    {
        // All four images take StoriesImage's RGB with alpha 0.
        Color c = StoriesImage.color;
        c.a = 0;
        SweetTransform.localScale = Vector3.zero;
        HomeTransform.localScale = Vector3.zero;
        ButtonPlayImage.color = c;
        Smoke1Image.color = c;
        Smoke2Image.color = c;
        StoriesImage.color = c;
        // Stories starts at 0.8 rather than 0 because it also fades in.
        StoriesTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    /// <summary>
    /// Animates first smoke.
    /// </summary>
    private void Smoke1Anim()
    {
        Color c = Smoke1Image.color;
        c.a = 1;
        Smoke1Image.color = c;
        Smoke1Transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        Smoke1Transform.localPosition = new Vector3(100, 500, 0);
        Smoke1Transform.localRotation = Quaternion.identity;

        // The fade starts after 1 s and lasts 1 s, so it ends with the 2 s motion.
        Smoke1Image.DOFade(0, 1f).SetEase(Ease.OutQuad).SetDelay(1);
        Smoke1Transform.DOScale(Vector2.one, 2f).SetEase(Ease.OutElastic);
        Smoke1Transform.DOLocalRotate(new Vector3(0, 0, 90), 2f);
        Smoke1Transform.DOLocalMoveX(-40, 2f).SetEase(Ease.InOutQuad);
        // OnComplete restarts the smoke, so it loops until Show kills the tweens.
        Smoke1Transform.DOLocalMoveY(550, 2f).SetEase(Ease.OutQuint).OnComplete(Smoke1Anim);
    }

    /// <summary>
    /// Animates second smoke.
    /// </summary>
    private void Smoke2Anim()
    {
        Color c = Smoke2Image.color;
        c.a = 1;
        Smoke2Image.color = c;
        Smoke2Transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        Smoke2Transform.localPosition = new Vector3(100, 500, 0);
        Smoke2Transform.localRotation = Quaternion.identity;

        Smoke2Image.DOFade(0, 1f).SetEase(Ease.OutQuad).SetDelay(1);
        Smoke2Transform.DOScale(Vector2.one, 2f).SetEase(Ease.OutElastic);
        Smoke2Transform.DOLocalRotate(new Vector3(0, 0, 90), 2f);
        Smoke2Transform.DOLocalMoveX(-40, 2f).SetEase(Ease.InOutQuad);
        // Same endless loop as the first smoke.
        Smoke2Transform.DOLocalMoveY(550, 2f).SetEase(Ease.OutQuint).OnComplete(Smoke2Anim);
    }

    /// <summary>
    /// Update is called every frame.
    /// </summary>
    private void Update()
    {
        // Animate "Stories" title
        float z = 2 * Mathf.Sin(3 * Time.time);
        // The title sways ±2 degrees, with a period of 2π/3 ≈ 2.1 s.
        StoriesTransform.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, z));

        // Animate "Sweet" title
        float y = 220 + (6 * Mathf.Cos(1.5f * Time.time));
        // The title bobs between y 214 and 226, with a period of about 4.2 s. Setting the position
        // every frame overrides any position tween on this transform.
        SweetTransform.transform.localPosition = new Vector3(0, y, 0);

        // Animate "Play" button
        float x = 1 + (0.02f * Mathf.Cos(8 * Time.time));
        float z2 = 1 - (0.02f * Mathf.Cos(8 * Time.time));
        // Width and height pulse in opposite directions by ±2%, for example 1.02 × 0.98, with a
        // period of about 0.79 s.
        ButtonPlayTransform.transform.localScale = new Vector3(x, z2, 1);
    }
}

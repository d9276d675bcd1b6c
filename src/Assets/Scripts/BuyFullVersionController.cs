/*
 * Runs the full-version upsell screen. While the component is enabled, a particle image cycles
 * through five colours during a 1.5-second stretch, then restarts from a reset scale. The buy tap
 * passes through the parental gate before asking the store to buy the app's in-app product.
 * Showing or hiding the dimmed background pauses or resumes the game, and each call kills any
 * running fade first so the two fades never run together.
 */
using DG.Tweening;
using ZenraNia;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BuyFullVersionController : MonoBehaviour
{
    public Image Background;
    public Image ParticleImage;
    public Color Color1 = Color.yellow;
    public Color Color2 = Color.green;
    public Color Color3 = Color.cyan;
    public Color Color4 = Color.magenta;
    public Color Color5 = Color.red;
    public RectTransform ParticleTransform;

    private Tweener fadeTweener;
    private Tweener color1Tweener;
    private Tweener color2Tweener;
    private Tweener color3Tweener;
    private Tweener color4Tweener;
    private Tweener color5Tweener;
    private Tweener scaleTweener;

    #region Particle FX

    private void OnEnable()
    {
        EmitParticle();
    }

    private void OnDisable()
    {
        ResetTweener();
    }

    private void EmitParticle()
    {
        ResetTweener();

        // Duration 0 sets Color1 at once, and each later colour starts before the previous one
        // ends (0.4–0.8, 0.6–1.0, 0.8–1.2 and 1.0–1.4 s), all within the 1.5 s scale tween.
        color1Tweener = ParticleImage.DOColor(Color1, 0);
        color2Tweener = ParticleImage.DOColor(Color2, 0.4f).SetDelay(0.4f);
        color3Tweener = ParticleImage.DOColor(Color3, 0.4f).SetDelay(0.6f);
        color4Tweener = ParticleImage.DOColor(Color4, 0.4f).SetDelay(0.8f);
        color5Tweener = ParticleImage.DOColor(Color5, 0.4f).SetDelay(1);

        // Completion calls EmitParticle again, which snaps the scale back and restarts every
        // tween, looping until OnDisable kills them.
        scaleTweener = ParticleTransform.DOScale(new Vector3(1.35f, 1.5f, 1), 1.5f).SetEase(Ease.OutQuint).OnComplete(EmitParticle);
    }

    private void ResetTweener()
    {
        if (color1Tweener != null)
        {
            color1Tweener.Kill();
        }

        if (color2Tweener != null)
        {
            color2Tweener.Kill();
        }

        if (color3Tweener != null)
        {
            color3Tweener.Kill();
        }

        if (color4Tweener != null)
        {
            color4Tweener.Kill();
        }

        if (color5Tweener != null)
        {
            color5Tweener.Kill();
        }

        if (scaleTweener != null)
        {
            scaleTweener.Kill();
        }

        ParticleTransform.localScale = new Vector3(1, .74f, 1);
    }
    #endregion

    public void OnBuyFullVersionTap()
    {
        UIController.instance.parentalGate.Show("Full Version", () =>
        {
            GameManager.instance.storeKit.BuyProductID(GameManager.instance.appDefinition.inAppId);
        });
    }

    public void ShowBuyFullVersionBackground()
    {
        if (fadeTweener != null)
        {
            fadeTweener.Kill();
        }

        GameManager.instance.SetGameState(GameState.Paused);

        Background.gameObject.SetActive(true);
        fadeTweener = Background.DOFade(.5f, 0.5f).SetDelay(.8f).SetEase(Ease.InOutQuint);
    }

    public void HideBuyFullVersionBackground()
    {
        if (fadeTweener != null)
        {
            fadeTweener.Kill();
        }

        GameManager.instance.SetGameState(GameState.Playing);

        // Deactivating only on completion lets the 0.2 s fade-out play before the background
        // disappears.
        fadeTweener = Background.DOFade(0, .2f).SetEase(Ease.OutQuint).OnComplete(()=>
        {
            Background.gameObject.SetActive(false);
        });
    }
}

/*
 * Animates a transition curtain in two halves. Show advances the tint, returns the curtain group
 * to its rest pose, fades in the star background and logo, and calls the caller's callback when
 * the logo fade ends. Hide fades those out, turns the group 90 degrees, scales it up 20 or 28
 * times, and then deactivates it. The isAnimating flag is set by Show and cleared only when Hide
 * finishes, so the calls must alternate. The tint index is static and shared by every curtain
 * instance.
 */
using System;
using ZenraNia;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CalviLioCurtain : MonoBehaviour
{
    public RectTransform curtainRootGroup;
    public Image starBackground;
    public Image logo;
    public Image[] partsToBeColored;

    /// <summary>
    /// Each row is an RGB triple in the 0..1 range, one row per tint. Alpha takes Color's default
    /// of 1.
    /// </summary>
    private readonly float[,] curtainColors =
    {
        {1.00f, 0.82f, 0.00f},
        {1.00f, 0.529f, 0.196f},
        {0.98f, 0.255f, 0.196f},
        {1.00f, 0.314f, 0.706f},
        {0.549f, 0.431f, 0.784f},
        {0.000f, 0.784f, 1.00f },
        {0.196f, 0.882f, 0.784f},
        {0.745f, 0.871f, 0.275f},
    };

    private bool isAnimating;
    private static int colorIndex;


    public void Show(Action afterShow)
    {
        // A Show made during a running transition is dropped along with its callback, so a caller
        // waiting on afterShow will not continue.
        if (isAnimating) return;

        ChangeColor(false);

        curtainRootGroup.gameObject.SetActive(true);
        isAnimating = true;
        curtainRootGroup.DOLocalRotate(new Vector3(0, 0, 0), 0.6f, RotateMode.Fast).SetEase(Ease.InOutQuint);
        curtainRootGroup.DOScale(Vector3.one, 0.6f).SetEase(Ease.InOutQuint);
        curtainRootGroup.DOLocalMove(new Vector3(0, 86, 0), 0.6f).SetEase(Ease.InOutQuint);
        starBackground.DOFade(1.0f, 0.2f).SetDelay(0.5f).SetEase(Ease.InOutQuad);
        // The fades start at 0.5s and overlap the last 0.1s of the 0.6s move, so afterShow runs
        // about 0.7s after Show.
        logo.DOFade(1.0f, 0.2f).SetDelay(0.5f).SetEase(Ease.InOutQuad).OnComplete(() => { afterShow(); });
    }

    public void Hide(AsyncOperation sceneLoader = null)
    {
        starBackground.DOFade(0.0f, 0.2f).SetEase(Ease.InOutQuad);
        logo.DOFade(0.0f, 0.2f).SetEase(Ease.InOutQuad);

        var scale = 20f;

        // Portrait screens use 28 instead of 20.
        if (Screen.height > Screen.width)
        {
            scale = 28f;
        }

        // The 0.2s delays let the fades finish before the group moves, so AfterHide runs about
        // 0.8s after Hide starts.
        curtainRootGroup.DOLocalRotate(new Vector3(0, 0, 90), 0.6f, RotateMode.Fast).SetEase(Ease.InOutQuad)
            .SetDelay(0.2f);
        curtainRootGroup.DOScale(new Vector3(scale, scale, 1f), 0.6f).SetEase(Ease.InOutQuad).SetDelay(0.2f);
        curtainRootGroup.DOLocalMove(new Vector3(0, 0, 0), 0.6f).SetEase(Ease.InOutQuad).SetDelay(0.2f)
            .OnComplete(AfterHide);


        // Activation is released when the hide animation starts, not when it ends, so the new
        // scene can appear while the curtain is still opening.
        if (sceneLoader != null)
        {
            sceneLoader.allowSceneActivation = true;
        }
    }

    public void HideWithDelay()
    {
        DelayedHide(1);
    }

    private void DelayedHide(float waitTime)
    {
        var sequence = DOTween.Sequence();

        sequence.AppendInterval(waitTime).AppendCallback(() =>
        {
            Hide();
        });
    }

    private void AfterHide()
    {
        curtainRootGroup.gameObject.SetActive(false);
        isAnimating = false;
    }

    /// <summary>
    /// Puts the curtain in the pose Show ends in: no rotation, unit scale, y of 86, and an opaque
    /// star background and logo.
    /// </summary>
    private void SetStartPosition()
    {
        curtainRootGroup.rotation = Quaternion.AngleAxis(0, Vector3.forward);
        curtainRootGroup.localScale = new Vector2(1, 1);
        curtainRootGroup.localPosition = new Vector3(0, 86, 0);
        starBackground.color = new Color(1, 1, 1, 1);
        logo.color = new Color(1, 1, 1, 1);
    }


    private void ChangeColor(bool isFirstTime)
    {
        // The first call applies the current index without advancing it. Later calls step to the
        // next tint and wrap, so index 7 goes to 8 and resets to 0.
        if (!isFirstTime) colorIndex += 1;

        if (colorIndex >= curtainColors.GetLength(0)) colorIndex = 0;

        foreach (var image in partsToBeColored)
        {
            image.color = new Color(curtainColors[colorIndex, 0], curtainColors[colorIndex, 1], curtainColors[colorIndex, 2]);
        }
    }


    /// <summary>
    /// Start leaves the curtain active, in the pose Show ends in, with the current tint applied
    /// without advancing it.
    /// </summary>
    private void Start()
    {
        curtainRootGroup.localPosition = Vector3.zero;
        curtainRootGroup.gameObject.SetActive(true);
        SetStartPosition();
        ChangeColor(true);
    }
}

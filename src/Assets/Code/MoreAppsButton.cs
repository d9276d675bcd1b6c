/*
 * Shows a button for another app on the title screen and wiggles its icon every few seconds. Start
 * subscribes to game-state changes and parks the button group at y 480. Entering GameTitle
 * activates the object and starts StartAnimatingIcon, which waits for the ad bundle, assigns the
 * icon once, slides the group to y 0 and starts AnimateIcon. AnimateIcon plays one wiggle and then
 * starts itself again, so the wiggles repeat while the object stays active. Intro and Playing
 * deactivate the object, which ends the chain.
 */
using DG.Tweening;
using ZenraNia;
using UnityEngine;
using UnityEngine.UI;

public class MoreAppsButton : MonoBehaviour
{
    public Canvas moreAppsButtonCanvas;
    public RectTransform moreAppsButtonGroup;
    public RectTransform iconTransform;
    public Image iconImage;

    private Vector3 rotateToLeft = new Vector3(0f, 0f, -3f);
    private Vector3 rotateToRight = new Vector3(0f, 0f, 3f);
    private Vector3 scaleToSmall = new Vector3(0.8f, 0.8f, 0.8f);
    private Vector3 scaleToBig = new Vector3(1.2f, 1.2f, 1.2f);
    private float timeInterval = 0.1f;
    /// <summary>
    /// These are created once in Start so that the repeating AnimateIcon reuses the same waits
    /// instead of creating new ones each cycle.
    /// </summary>
    private WaitForSeconds animationDelay3secs;
    private WaitForSeconds animationDelay5secs;
    /// <summary>
    /// This delays only the first slide-in. After that it drops to 0.2, so later returns to the
    /// title bring the button in sooner.
    /// </summary>
    private float showButtonDelay = 1.5f;

    private MoreAppsUnit moreAppsUnit;
    /// <summary>
    /// This is set after the first icon fetch, so later visits to the title screen keep the same
    /// unit and sprite.
    /// </summary>
    private bool isAdLoaded;

    // MONOBEHAVIOUR METHODS

    void Start()
    {
        GameManager.instance.gameStateChanged += OnGameStateChanged;
        iconTransform.localRotation = Quaternion.Euler(Vector3.zero);
        iconTransform.localScale = Vector3.one;
        Vector3 anchoredPosition = moreAppsButtonGroup.anchoredPosition;
        anchoredPosition.y = 480f;
        moreAppsButtonGroup.anchoredPosition = anchoredPosition;
        animationDelay3secs = new WaitForSeconds(3f);
        animationDelay5secs = new WaitForSeconds(5f);
    }

    void OnGameStateChanged()
    {
        switch (GameManager.instance.gameState)
        {
            case GameState.GameTitle:
                gameObject.SetActive(true);
                StartCoroutine(StartAnimatingIcon());
                break;
            case GameState.Intro:
            case GameState.Playing:
                gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    // PRIVATE METHODS

    private System.Collections.IEnumerator StartAnimatingIcon()
    {
        // Polls once per frame until the bundle is loaded. The game may have left the title screen
        // meanwhile, which the check below handles.
        while (!GameManager.instance.adBundleLoader.isAdBundleLoaded)
            yield return null;
        // If game state isn't at GameTitle, just stop
        if (GameManager.instance.gameState != GameState.GameTitle)
            yield break;
        // Make sure this Canvas is active
        moreAppsButtonCanvas.gameObject.SetActive(true);
        // Get popup ad for this game
        if (!isAdLoaded)
        {
            moreAppsUnit = GameManager.instance.adBundleLoader.GetMoreAppsUnitForButton();
            iconImage.sprite = moreAppsUnit.icon;
            isAdLoaded = true;
        }
        // Animate button to appear
        Vector2 anchoredPosition = moreAppsButtonGroup.anchoredPosition;
        // The start is reset to y 480 each time while x is kept, so every slide-in runs the same
        // path down to 0.
        anchoredPosition.y = 480f;
        Vector2 anchoredPosition2 = moreAppsButtonGroup.anchoredPosition;
        anchoredPosition2.y = 0f;
        moreAppsButtonGroup.anchoredPosition = anchoredPosition;
        moreAppsButtonGroup.DOAnchorPos(anchoredPosition2, 0.4f).SetEase(Ease.OutQuint).SetDelay(showButtonDelay);
        showButtonDelay = 0.2f;
        // The first wiggle comes 3 seconds after the slide-in starts, and each later wiggle comes
        // 5 seconds after the previous one.
        StartCoroutine(AnimateIcon(animationDelay3secs));
        yield break;
    }

    private System.Collections.IEnumerator AnimateIcon(WaitForSeconds waitTime)
    {
        yield return waitTime;
        // If the object was deactivated during the wait, no new AnimateIcon is started and the
        // wiggling stops.
        if (gameObject.activeInHierarchy)
        {
            // With timeInterval 0.1, rotations start at 0, 0.2, 0.3 and so on up to 0.8 s, each
            // lasting 0.1 s. The icon swings between -3 and 3 degrees and is back at 0 by 0.9 s.
            // Its scale shrinks to 0.8, grows to 1.2 from 0.3 s and returns to 1 by 1.0 s.
            iconTransform.DOLocalRotate(rotateToLeft, timeInterval).SetEase(Ease.Linear);
            iconTransform.DOLocalRotate(rotateToRight, timeInterval).SetEase(Ease.Linear).SetDelay(timeInterval * 2f);
            iconTransform.DOLocalRotate(rotateToLeft, timeInterval).SetEase(Ease.Linear).SetDelay(timeInterval * 3f);
            iconTransform.DOLocalRotate(rotateToRight, timeInterval).SetEase(Ease.Linear).SetDelay(timeInterval * 4f);
            iconTransform.DOLocalRotate(rotateToLeft, timeInterval).SetEase(Ease.Linear).SetDelay(timeInterval * 5f);
            iconTransform.DOLocalRotate(rotateToRight, timeInterval).SetEase(Ease.Linear).SetDelay(timeInterval * 6f);
            iconTransform.DOLocalRotate(rotateToLeft, timeInterval).SetEase(Ease.Linear).SetDelay(timeInterval * 7f);
            iconTransform.DOLocalRotate(Vector3.zero, timeInterval).SetEase(Ease.Linear).SetDelay(timeInterval * 8f);
            iconTransform.DOScale(scaleToSmall, timeInterval).SetEase(Ease.Linear);
            iconTransform.DOScale(scaleToBig, timeInterval).SetEase(Ease.Linear).SetDelay(timeInterval * 3f);
            iconTransform.DOScale(Vector3.one, timeInterval).SetEase(Ease.Linear).SetDelay(timeInterval * 9f);
            StartCoroutine(AnimateIcon(animationDelay5secs));
        }
        yield break;
    }
}

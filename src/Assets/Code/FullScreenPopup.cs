using DG.Tweening;
using ZenraNia;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen ad popup. It is shown only once the ad bundle is loaded and the chosen ad has a
/// sprite.
/// </summary>
public class FullScreenPopup : PopupUIManagerWindowBase
{
    public CanvasGroup fullScreenPopupCanvasGroup;
    public Image image;
    public Image icon;
    public Text titleLabel;
    public Text subtitleLabel;

    /// <summary>
    /// Set only on iOS, the macOS editor or Android; on other platforms it keeps its earlier value.
    /// </summary>
    private string adLink;

    private FullScreenAd fullScreenAd;
    /// <summary>
    /// Set only after an ad was found, so each Show asks the bundle loader again until one is.
    /// </summary>
    private bool isAdLoaded;

    // PUBLIC METHODS

    public void Show()
    {
        // If there are no ads loaded, won't show the popup
        if (!GameManager.instance.adBundleLoader.isAdBundleLoaded)
            return;
        // Should we load popup images?
        if (!isAdLoaded)
            LoadPopupImages();
        // If the ad it's ready to go, show it
        if (fullScreenAd.adSprite != null)
            Show(true, 0f);
    }

    /// <summary>
    /// The flag is cleared before posting analytics, so repeated taps during the close fade post
    /// nothing more.
    /// </summary>
    public void OnTapCloseButton()
    {
        // Is tap allowed for this popup?
        if (!isTapAllowed)
            return;
        // Disallow taps to close popup
        isTapAllowed = false;
        // Send analytics (FullScreenAd: Close Button)
        GameManager.instance.analyticsKit.Post("Popup_CloseButton", new System.Collections.Generic.Dictionary<string, object> { { "AdVersion", fullScreenAd.appId + " - Version: " + fullScreenAd.adName } });
        // Close popup
        Close();
    }

    /// <summary>
    /// Taps stay allowed until the parental gate succeeds, so leaving the gate keeps the buttons
    /// usable. On success, -1 is stored under a key built from the app version and the ad's appId.
    /// </summary>
    public void OnTapDownloadButton()
    {
        // Is tap allowed for this popup?
        if (!isTapAllowed)
            return;
        // Send analytics (FullScreenAd: Download Button)
        GameManager.instance.analyticsKit.Post("Popup_DownloadButton", new System.Collections.Generic.Dictionary<string, object> { { "AdVersion", fullScreenAd.appId + " - Version: " + fullScreenAd.adName } });
        // Show parental gate and wait for reply
        UIController.instance.parentalGate.Show("SingleAppPopup", delegate
        {
            // Save ad preference
            PlayerPrefs.SetInt("FullScreenAd_" + Application.version + "_" + fullScreenAd.appId, -1);
            // Tap is not allowed anymore
            isTapAllowed = false;
            // Open Ad's app download url
            Application.OpenURL(adLink);
        });
    }

    // PRIVATE METHODS

    private void LoadPopupImages()
    {
        // Get FullScreenAd info
        fullScreenAd = GameManager.instance.adBundleLoader.GetFullScreenAd();
        // If there is no ad available, stop here
		if (fullScreenAd.adName == null)
			return;
        // Set image for FullScreenPopup
        image.sprite = fullScreenAd.adSprite;
        // Set icon image for MoreAppsAppDefinition
        var moreApp = GameManager.instance.adBundleLoader.GetMoreAppsUnit(fullScreenAd.appId);
        // Only English, Spanish and Portuguese set the labels; any other language leaves the
        // previous text.
        icon.sprite = moreApp.icon;
        // Load texts based on language
        switch (GameManager.instance.languageKit.GetLanguage())
        {
            case SupportedLanguage.English:
                titleLabel.text = moreApp.titleEN;
                subtitleLabel.text = moreApp.subtitleEN;
                break;
            case SupportedLanguage.Spanish:
                titleLabel.text = moreApp.titleES;
                subtitleLabel.text = moreApp.subtitleES;
                break;
            case SupportedLanguage.Portuguese:
                titleLabel.text = moreApp.titleBR;
                subtitleLabel.text = moreApp.subtitleBR;
                break;
        }
        // Load app url
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
            adLink = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?pt=PROVIDER_TOKEN&ct=SingleAppPopup-" + GameManager.instance.appDefinition.appNameID + "&id=" + moreApp.iosAppId + "&mt=8";
        else if (Application.platform == RuntimePlatform.Android)
            adLink = "market://details?id=" + moreApp.androidAppId;
        // Load completed
        isAdLoaded = true;
    }
}

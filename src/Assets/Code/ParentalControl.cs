using DG.Tweening;
using ZenraNia;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings popup with sound and music toggles, language, restore and external links. Every button
/// but close ignores taps while isTapAllowed is false. Rate opens a store page only on iPhone or
/// Android and does nothing elsewhere; appID serves as both the iOS numeric id and the Android
/// package id. The sound and music toggles redraw their knob from the preference read back after
/// toggling, not from a locally flipped value.
/// </summary>
public class ParentalControl : PopupUIManagerWindowBase
{
    [Header("Canvas Group")]
    public CanvasGroup parentalControlCanvasGroup;

    [Header("Sound Knob")]
    public Image soundPreferenceBackground;
    public RectTransform soundPreferenceKnob;

    [Header("Music Knob")]
    public Image musicPreferenceBackground;
    public RectTransform musicPreferenceKnob;

    /// <summary>
    /// Green when on.
    /// </summary>
    private Color activeKnobColor = new Color(0.404f, 0.898f, 0.27f, 1f);
    /// <summary>
    /// White at about 20% alpha (0.196 ≈ 50/255) when off.
    /// </summary>
    private Color inactiveKnobColor = new Color(1f, 1f, 1f, 0.196f);

    // PUBLIC METHODS

    public void Show()
    {
        // The knobs are set from the stored preferences on every Show, since the preferences may
        // have changed while the popup was hidden.
        SetKnob(soundPreferenceBackground, soundPreferenceKnob, GameManager.instance.soundKit.GetSoundPreference());
        SetKnob(musicPreferenceBackground, musicPreferenceKnob, GameManager.instance.soundKit.GetMusicPreference());
        Show(true, 0f);
    }

    // Tap to close parental control
    public void OnTapCloseButton()
    {
        // Unlike the other buttons, this one does not check isTapAllowed.
        Close();
    }

    // Tap to toggle "Language" button
    public void OnTapLanguageButton()
    {
        // Is tap allowed for this popup?
        if (!isTapAllowed)
            return;
        // Play button sound
        GameManager.instance.soundKit.PlayClip(UIController.instance.genericButton, SoundKitChannel.SFX_CHANNEL);
        // Send analytics (ParentalControl: Language Button)
        GameManager.instance.analyticsKit.Post("ParentalControl_LanguageButton");
        GameManager.instance.languageKit.ToggleLanguage();
    }

    // Tap to toggle "Rate" button
    public void OnTapRateButton()
    {
        // Is tap allowed for this popup?
        if (!isTapAllowed)
            return;
        // Send analytics (ParentalControl: Rate Button)
        GameManager.instance.analyticsKit.Post("ParentalControl_RateButton");
        // Play button sound
        GameManager.instance.soundKit.PlayClip(UIController.instance.genericButton, SoundKitChannel.SFX_CHANNEL);
        // Open rate URL based on platform
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            Application.OpenURL("https://itunes.apple.com/app/apple-store/id" + GameManager.instance.appDefinition.appID);
        else if (Application.platform == RuntimePlatform.Android)
            Application.OpenURL("market://details?id=" + GameManager.instance.appDefinition.appID);
    }

    // Tap to toggle "Contact" button
    public void OnContactButtonTap()
    {
        // Is tap allowed for this popup?
        if (!isTapAllowed)
            return;
        // Play button sound
        GameManager.instance.soundKit.PlayClip(UIController.instance.genericButton, SoundKitChannel.SFX_CHANNEL);
        // Send analytics (ParentalControl: Contact Button)
        GameManager.instance.analyticsKit.Post("ParentalControl_ContactButton");
        // Play SFX
        GameManager.instance.soundKit.PlayClip(UIController.instance.openWindowClip, SoundKitChannel.SFX_CHANNEL);
        // Open contact URL
        string lang = string.Empty;
        // Spanish and Portuguese add a lang query, with "br" for Portuguese; other languages open
        // the page without one.
        if (GameManager.instance.languageKit.GetLanguage() == SupportedLanguage.Spanish)
            lang = "?lang=es";
        else if (GameManager.instance.languageKit.GetLanguage() == SupportedLanguage.Portuguese)
            lang = "?lang=br";
        Application.OpenURL("https://www.kidsgames.example/support" + lang);
    }

    // Tap to toggle "Newsletter" button
    public void OnNewsletterButtonTap()
    {
        // Is tap allowed for this popup?
        if (!isTapAllowed)
            return;
        // Play button sound
        GameManager.instance.soundKit.PlayClip(UIController.instance.genericButton, SoundKitChannel.SFX_CHANNEL);
        // Send analytics (ParentalControl: Newsletter Button)
        GameManager.instance.analyticsKit.Post("ParentalControl_NewsletterButton");
        // Play SFX
        GameManager.instance.soundKit.PlayClip(UIController.instance.openWindowClip, SoundKitChannel.SFX_CHANNEL);
        // Open newsletter URL
        Application.OpenURL("http://kidsgames.example/newsletter");
    }

    // Tap to toggle "Sound" button
    public void OnTapSoundButton()
    {
        // Is tap allowed for this popup?
        if (!isTapAllowed)
            return;
        // Send analytics (ParentalControl: Sound Button)
        GameManager.instance.analyticsKit.Post("ParentalControl_SoundButton");
        // Toggle sound preference
        GameManager.instance.soundKit.ToggleSoundPreference();
        // Play button sound
        GameManager.instance.soundKit.PlayClip(UIController.instance.genericButton, SoundKitChannel.SFX_CHANNEL);
        // Update knob visual according to sound preference
        SetKnob(soundPreferenceBackground, soundPreferenceKnob, GameManager.instance.soundKit.GetSoundPreference());
    }

    // Tap to toggle "Music" button
    public void OnTapMusicButton()
    {
        // Is tap allowed for this popup?
        if (!isTapAllowed)
            return;
        // Send analytics (ParentalControl: Music Button)
        GameManager.instance.analyticsKit.Post("ParentalControl_MusicButton");
        // Toggle music preference
        GameManager.instance.soundKit.ToggleMusicPreference();
        // Play button sound
        GameManager.instance.soundKit.PlayClip(UIController.instance.genericButton, SoundKitChannel.SFX_CHANNEL);
        // Update knob visual according to music preference
        SetKnob(musicPreferenceBackground, musicPreferenceKnob, GameManager.instance.soundKit.GetMusicPreference());
    }

    // Tap to toggle "Facebook" button
    public void OnTapFacebookButton()
    {
        // Is tap allowed for this popup?
        if (!isTapAllowed)
            return;
        // Play button sound
        GameManager.instance.soundKit.PlayClip(UIController.instance.genericButton, SoundKitChannel.SFX_CHANNEL);
        // Send analytics (ParentalControl: Facebook Button)
        GameManager.instance.analyticsKit.Post("ParentalControl_Facebook");
        // Open Facebook URL
        float timeStamp = Time.timeSinceLevelLoad;
        Application.OpenURL("fb://profile/FACEBOOK_PAGE_ID");
        if (Time.timeSinceLevelLoad - timeStamp <= 1f)
            Application.OpenURL("http://www.facebook.com/FACEBOOK_PAGE_ID");
    }

    // Tap to toggle "Twitter" button
    public void OnTapTwitterButton()
    {
        // Is tap allowed for this popup?
        if (!isTapAllowed)
            return;
        // Play button sound
        GameManager.instance.soundKit.PlayClip(UIController.instance.genericButton, SoundKitChannel.SFX_CHANNEL);
        // Send analytics (ParentalControl: Twitter Button)
        GameManager.instance.analyticsKit.Post("ParentalControl_Twitter");
        // Open Twitter URL
        Application.OpenURL("https://twitter.com/kidsgamesexample");
    }

    // Tap to toggle "Youtube" button
    public void OnTapYoutubeButton()
    {
        // Is tap allowed for this popup?
        if (!isTapAllowed)
            return;
        // Play button sound
        GameManager.instance.soundKit.PlayClip(UIController.instance.genericButton, SoundKitChannel.SFX_CHANNEL);
        // Send analytics (ParentalControl: Youtube Button)
        GameManager.instance.analyticsKit.Post("ParentalControl_Youtube");
        // Open Youtube URL
        Application.OpenURL("https://www.youtube.com/user/KidsGamesExample");
    }

    // Tap to toggle "Restore" button
    public void OnTapRestoreButton()
    {
        // Is tap allowed for this popup?
        if (!isTapAllowed)
            return;
        // Play button sound
        GameManager.instance.soundKit.PlayClip(UIController.instance.genericButton, SoundKitChannel.SFX_CHANNEL);
        // Send analytics (ParentalControl: Restore Button)
        GameManager.instance.analyticsKit.Post("ParentalControl_RestoreButton");
        // Restore IAP purchases
        GameManager.instance.storeKit.RestorePurchases();
    }

    // PRIVATE METHODS
    
    /// <summary>
    /// Update visual toggle feedback on the UI (isActive changes knob to ON/OFF position)
    /// </summary>
    /// <param name="background">Toggle image</param>
    /// <param name="knob">Knob image</param>
    /// <param name="isActive">Toggle state</param>
    private void SetKnob(Image background, RectTransform knob, bool isActive)
    {
        // Kill any existing tweens
        background.DOKill();
        // Pending tweens are killed first so rapid toggles never leave two tweens driving the same
        // color or position.
        knob.DOKill();
        // Set toggle visual depending on state (ON or OFF)
        if (isActive)
        {
            background.DOColor(activeKnobColor, 0.3f);
            // On slides the knob to local x +25 and off to -25, over 0.3 s with OutBack overshoot.
            knob.DOLocalMoveX(25f, 0.3f).SetEase(Ease.OutBack);
        }
        else
        {
            background.DOColor(inactiveKnobColor, 0.3f);
            knob.DOLocalMoveX(-25f, 0.3f).SetEase(Ease.OutBack);
        }
    }
}

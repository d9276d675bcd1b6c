/*
 * Tests the app shell by driving a simulated engine. They cover popups, sound, language, the
 * parental gate, store purchases, the rate prompt, session counting, the ad bundle, the back key
 * and scene loading. Launch registers a boot scene and an empty game scene, loads the boot scene
 * and steps once. ServeBundle builds a more-apps bundle behind a local server, PassGate answers
 * the gate from its own instruction text, and Until polls in real time. Time passes through
 * Engine.Run (simulated seconds) and Engine.Step (one frame). Relaunch resets the engine to act as
 * a new run, while PlayerPrefs carry over, as the language, purchase and session tests rely on.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using Xunit;
using ZenraNia;

public class ShellTests : GameTest
{
    /// <summary>
    /// Reads the singleton on every access, so after a Relaunch it resolves the new UIController
    /// instead of one from the reset run.
    /// </summary>
    static UIController UI { get { return UIController.instance; } }

    /// <summary>A launch of the app with its boot scene; the game scene is left empty unless a test needs it.</summary>
    static GameManager Launch(string moreAppsUrl = null)
    {
        // Both scenes must be registered before LoadScene can find them; the game scene builds
        // nothing, so tests that load it only see an empty scene.
        SceneManager.Register("Boot", () => BootScene.Build());
        SceneManager.Register(BootScene.GameSceneName, () => { });
        SceneManager.LoadScene("Boot");
        // Set after LoadScene, when GameManager.instance exists, and before the first Step, so no
        // frame has run with the default address.
        if (moreAppsUrl != null) GameManager.instance.adBundleLoader.bundleInfoPHP = moreAppsUrl;
        Engine.Step();
        return GameManager.instance;
    }

    /// <summary>The more-apps server: its info JSON, and a bundle holding this app, a farm game with a full-screen ad
    /// and a zoo game.</summary>
    static string ServeBundle(LocalServer server)
    {
        var prefab = new GameObject("MoreAppsBundle");
        prefab.SetActive(false);
        MoreAppsAssetBundle bundle = prefab.AddComponent<MoreAppsAssetBundle>();
        // Three units; HomeAdventure stands for this app, and only Farm gets a full-screen ad,
        // which is why the ad tests always land on Farm.
        bundle.moreAppsUnits = new[] { "HomeAdventure", "Farm", "Zoo" }.Select(id =>
        {
            MoreAppsUnit unit = SceneBuilder.Add<MoreAppsUnit>(id, prefab.transform);
            unit.id = id;
            // For example "Zoo" becomes "com.example.zoo", the id the store-page assertions look
            // for in the opened URLs.
            unit.androidAppId = "com.example." + id.ToLower();
            unit.titleEN = id + " Adventure";
            unit.titleES = id + " Aventura";
            unit.icon = Sprite.Create(id);
            unit.fullScreenAds = id == "Farm" ? new[] { new FullScreenAd { appId = id, adName = "farm-1", adSprite = Sprite.Create("FarmAd") } } : new FullScreenAd[0];
            return unit;
        }).ToArray();
        AssetBundle.Register("MoreAppsBundle", prefab);
        string bundleUrl = server.Add("bundle", "UnityFS");
        // Both platform paths point at the same bundle URL with version 1; the ad test later finds
        // that URL and version in PlayerPrefs. The info URL is returned so Launch can pass it to
        // the loader.
        return server.Add("info", "{\"bundleversion\":1,\"bundlepathios\":\"" + bundleUrl + "\",\"bundlepathandroid\":\"" + bundleUrl + "\"}");
    }

    static void Until(System.Func<bool> condition)
    {
        // At most 600 rounds of one frame plus a 5 ms sleep, roughly three seconds of wall time;
        // it then returns without failing, so callers that need the condition check it themselves.
        for (int i = 0; i < 600 && !condition(); i++) { Engine.Step(); System.Threading.Thread.Sleep(5); }
    }

    /// <summary>
    /// Unlike Relaunch(platform), this keeps the current platform, goes through Launch and leaves
    /// StoreKit's static fields as they are.
    /// </summary>
    static void Relaunch() { Engine.Reset(); Launch(); }

    /// <summary>A parent reads the gate's instruction and taps the asked lock the asked number of times.</summary>
    public static void PassGate()
    {
        string text = UI.parentalGate.instructionsLabel.text;
        // The instruction names the colour in lower case; for text mentioning "green" and "lock
        // 3", three OnLockTap("Green") calls follow. First throws if no colour is found.
        string color = new[] { "Pink", "Yellow", "Green" }.First(c => text.Contains(c.ToLower()));
        int taps = int.Parse(Regex.Match(text, @"lock (\d+)").Groups[1].Value);
        for (int i = 0; i < taps; i++) UI.parentalGate.OnLockTap(color);
        // 0.6 simulated seconds let the gate finish closing; tests check right after this that the
        // gate is inactive and its callback ran.
        Engine.Run(0.6f);
    }

    /// <summary>
    /// A popup counts as shown only once its fade-in is complete: active and alpha above 0.99, so
    /// one still fading in or out does not pass.
    /// </summary>
    static bool Showing(PopupUIManagerWindowBase popup) { return popup.gameObject.activeSelf && popup.GetComponent<CanvasGroup>().alpha > 0.99f; }

    [Fact]
    public void SecondPopupHidesTheFirstUntilItClosesOverTheBackgroundAndBlur()
    {
        Launch();
        BlurOptimized blur = new GameObject("Camera").AddComponent<BlurOptimized>();
        UI.AddCameraBlur(blur);
        UI.infoTextWindow.Show("Title", "Text");
        Engine.Run(0.5f);
        UI.loadingWindow.Show();
        Engine.Run(0.5f);
        Assert.False(UI.infoTextWindow.gameObject.activeSelf);
        Assert.True(Showing(UI.loadingWindow));
        // The background and camera blur stay on while any popup is up, and they turn off only
        // after the last popup closes.
        Assert.True(UI.background.gameObject.activeSelf && blur.enabled);

        UI.loadingWindow.Close();
        Engine.Run(0.5f);
        Assert.True(Showing(UI.infoTextWindow));
        UI.infoTextWindow.OnNeutralButtonTap();
        Engine.Run(0.5f);
        Assert.False(UI.infoTextWindow.gameObject.activeSelf);
        Assert.False(UI.background.gameObject.activeSelf || blur.enabled);

        UI.loadingWindow.Show();
        Engine.Run(0.5f);
        // Closing and reopening within the same frame must leave the window shown, so a Show
        // during a closing fade wins.
        UI.loadingWindow.Close();
        UI.loadingWindow.Show();
        Engine.Run(0.5f);
        Assert.True(Showing(UI.loadingWindow));
    }

    [Fact]
    public void ClipsPlayOnFreeChannelsAndTheTogglesMuteThem()
    {
        SoundKit sound = Launch().soundKit;
        AudioClip clip = SceneBuilder.Clip("Tap", 1f);
        AudioSource first = sound.PlayClip(clip), second = sound.PlayClip(clip, SoundKitChannel.SFX_CHANNEL);
        AudioSource music = sound.PlayClip(clip, SoundKitChannel.MUSIC_CHANNEL);
        // With no channel given, PlayClip returned a different source from the SFX call, so two
        // clips can play at once.
        Assert.NotSame(first, second);
        Assert.True(first.isPlaying && second.isPlaying && music.isPlaying);

        sound.ToggleSoundPreference();
        // The sound toggle mutes effects only; music has its own toggle.
        Assert.True(first.mute && !music.mute);
        sound.ToggleMusicPreference();
        Assert.True(music.mute);
        Assert.False(sound.GetSoundPreference() || sound.GetMusicPreference());
    }

    [Fact]
    public void LanguageToggleCyclesTheTextsFollowAndTheChoiceIsKeptForTheNextRun()
    {
        GameManager manager = Launch();
        LocalizedTextCollection yes = SceneBuilder.Texts("Yes", "Sí", "Sim");
        UI.parentalControl.Show();
        UI.parentalControl.OnTapLanguageButton();
        Assert.Equal(SupportedLanguage.Spanish, manager.languageKit.GetLanguage());
        Assert.Equal("Sí", yes.localizedText);

        // The Spanish choice survives the relaunch. Two more toggles from Spanish return to
        // English, so the cycle has three languages, matching the three texts given.
        Relaunch();
        Assert.Equal(SupportedLanguage.Spanish, GameManager.instance.languageKit.GetLanguage());
        GameManager.instance.languageKit.ToggleLanguage();
        GameManager.instance.languageKit.ToggleLanguage();
        Assert.Equal(SupportedLanguage.English, GameManager.instance.languageKit.GetLanguage());
    }

    [Fact]
    public void ParentalGateOpensOnTheAskedLockAndResetsOnAWrongOne()
    {
        Launch();
        int passed = 0;
        UI.parentalGate.Show("Test", () => passed++);
        string asked = new[] { "Pink", "Yellow", "Green" }.First(c => UI.parentalGate.instructionsLabel.text.Contains(c.ToLower()));
        UI.parentalGate.OnLockTap(asked);
        // A correct tap followed by a tap on any other colour clears all three progress fills, so
        // the sum checked below is zero.
        UI.parentalGate.OnLockTap(new[] { "Pink", "Yellow", "Green" }.First(c => c != asked));
        Engine.Run(0.4f);
        Assert.Equal(0f, UI.parentalGate.pinkButtonProgress.fillAmount + UI.parentalGate.yellowButtonProgress.fillAmount + UI.parentalGate.greenButtonProgress.fillAmount);

        PassGate();
        Assert.Equal(1, passed);
        Assert.False(UI.parentalGate.gameObject.activeSelf);

        UI.parentalGate.Show("Test", () => passed++);
        // Closing the gate instead of passing it does not run the callback, so passed stays at 1.
        UI.parentalGate.OnCloseButtonTap();
        Engine.Run(0.5f);
        Assert.False(UI.parentalGate.gameObject.activeSelf);
        Assert.Equal(1, passed);
    }

    [Fact]
    public void ParentalControlPanelTogglesSoundAndMusicAndOpensItsLinks()
    {
        GameManager manager = Launch();
        ParentalControl panel = UI.parentalControl;
        panel.Show();
        panel.OnTapSoundButton();
        panel.OnTapMusicButton();
        Engine.Run(0.4f);
        Assert.False(manager.soundKit.GetSoundPreference() || manager.soundKit.GetMusicPreference());
        // The knob's off position is x = -25, compared after rounding to one decimal.
        Assert.Equal(-25f, panel.soundPreferenceKnob.localPosition.x, 1);

        panel.OnTapRateButton();
        panel.OnContactButtonTap();
        panel.OnNewsletterButtonTap();
        panel.OnTapTwitterButton();
        panel.OnTapYoutubeButton();
        Assert.Contains("market://details?id=" + manager.appDefinition.appID, Application.openedURLs);
        Assert.Contains("https://twitter.com/kidsgamesexample", Application.openedURLs);
        // Each of the five link buttons opens exactly one URL.
        Assert.Equal(5, Application.openedURLs.Count);

        panel.OnTapRestoreButton();
        Engine.Run(0.5f);
        // With nothing bought, restore reports this message in the info window.
        Assert.Equal("Not purchases found", UI.infoTextWindow.infoLabel.text);
        UI.infoTextWindow.OnNeutralButtonTap();
        Engine.Run(0.5f);
        panel.OnTapCloseButton();
        Engine.Run(0.5f);
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void InfoWindowLaysOutOneOrTwoButtonsAndRunsTheChosenAction()
    {
        Launch();
        InfoWindow info = UI.infoTextWindow;
        info.Show("Title", "Text");
        Assert.Equal("OK", info.neutralButtonLabel.text);
        Assert.False(info.positiveButton.gameObject.activeSelf);
        Assert.Equal(0f, info.neutralButton.localPosition.x);
        Engine.Run(0.5f);
        info.OnNeutralButtonTap();
        Engine.Run(0.5f);

        string chosen = null;
        info.Show("Title", "Text", "No", () => chosen = "no", "Yes", () => chosen = "yes");
        Engine.Run(0.5f);
        Assert.Equal(216f, info.positiveButton.localPosition.x);
        info.OnPositiveButtonTap();
        Assert.Equal("yes", chosen);

        UI.loadingWindow.Show();
        Quaternion gear = UI.loadingWindow.gear1.localRotation;
        Engine.Step();
        Assert.True(UI.loadingWindow.isLoading);
        Assert.NotEqual(gear, UI.loadingWindow.gear1.localRotation);
    }

    [Fact]
    public void BuyingGoesThroughTheGateToTheStoreWhichAnswersUnpaidUnlessATestApproves()
    {
        GameManager manager = Launch();
        // One more frame after Launch before the store is used.
        Engine.Step();
        StoreKit store = manager.storeKit;
        store.AskToBuy();
        Engine.Run(0.5f);
        // The neutral choice of the purchase prompt leads to the more-apps popup instead of
        // buying.
        UI.infoTextWindow.OnNeutralButtonTap();
        Engine.Run(0.5f);
        Assert.True(Showing(UI.moreAppsPopup));
        UI.moreAppsPopup.OnTapCloseButton();
        Engine.Run(0.5f);

        store.AskToBuy();
        Engine.Run(0.5f);
        UI.infoTextWindow.OnPositiveButtonTap();
        Engine.Run(0.5f);
        PassGate();
        // Without an approval queued, the fake store declines, and the failure reason's name is
        // shown as the message.
        Assert.Equal(PurchaseFailureReason.PaymentDeclined.ToString(), UI.infoTextWindow.infoLabel.text);
        Assert.False(manager.appDefinition.isFullVersion);
        UI.infoTextWindow.OnNeutralButtonTap();
        Engine.Run(0.5f);

        FakeStore.ApproveNextPurchase(BootScene.InAppId);
        // BuyProductID is called directly here, so no gate stands between it and the approved
        // purchase.
        store.BuyProductID(BootScene.InAppId);
        Engine.Run(0.5f);
        Assert.Equal(store.thankYouText.localizedText, UI.infoTextWindow.infoLabel.text);
        Assert.True(manager.appDefinition.isFullVersion);
        // The purchase stores FullVersionKey under "Bundle", which the restore test finds again
        // after a relaunch.
        Assert.Equal(BootScene.FullVersionKey, PlayerPrefs.GetString("Bundle", "unset"));
    }

    [Fact]
    public void ReceiptsThatFailValidationAndAnUnreachableStoreShowTheirErrors()
    {
        GameManager manager = Launch();
        Engine.Step();
        // A queued approval with a receipt whose signature fails validation shows the validation
        // error and leaves the app unpaid.
        FakeStore.ApproveNextPurchase(BootScene.InAppId, "{\"Store\":\"GooglePlay\",\"Payload\":\"{}\",\"Signature\":\"AAAA\"}");
        manager.storeKit.BuyProductID(BootScene.InAppId);
        Engine.Run(0.5f);
        Assert.Equal(manager.storeKit.errorValidatingText.localizedText, UI.infoTextWindow.infoLabel.text);
        Assert.False(manager.appDefinition.isFullVersion);

        Engine.Reset();
        FakeStore.MakeUnavailable();
        // Sets every static non-public field of StoreKit to null so the next launch starts without
        // values left by the previous one.
        foreach (var f in typeof(StoreKit).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)) f.SetValue(null, null);
        manager = Launch();
        Engine.Step();
        manager.storeKit.BuyProductID(BootScene.InAppId);
        Engine.Run(0.5f);
        Assert.Equal(manager.storeKit.storeNotAvailableText.localizedText, UI.infoTextWindow.infoLabel.text);
        // While the store is unreachable the price falls back to the word "Buy"; after the Android
        // relaunch below, the store answers with "$2.99".
        Assert.Equal("Buy", manager.storeKit.GetProductPrice(BootScene.InAppId));
        Relaunch(RuntimePlatform.Android);
        Assert.Equal("$2.99", GameManager.instance.storeKit.GetProductPrice(BootScene.InAppId));
    }

    /// <summary>The app launched again, as a new process would: a fresh engine, PlayerPrefs read from their file.</summary>
    static GameManager Relaunch(RuntimePlatform platform)
    {
        // Order matters: the engine is reset and the static fields are cleared before the platform
        // is set and Program.Start builds the new manager.
        Engine.Reset();
        foreach (var f in typeof(StoreKit).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)) f.SetValue(null, null);
        Application.platform = platform;
        GameManager manager = Program.Start();
        Engine.Step();
        return manager;
    }

    [Theory]
    [InlineData(RuntimePlatform.Android)]
    [InlineData(RuntimePlatform.IPhonePlayer)]
    public void AFullVersionBoughtIsRestoredOnALaterLaunch(RuntimePlatform platform)
    {
        // Runs once per store platform, from a fresh start.
        GameManager manager = Relaunch(platform);
        manager.storeKit.RestorePurchases();
        Engine.Run(0.5f);
        Assert.False(manager.appDefinition.isFullVersion);
        FakeStore.ApproveNextPurchase(BootScene.InAppId);
        manager.storeKit.BuyProductID(BootScene.InAppId);
        // The approved purchase sets the full version with no engine step in between.
        Assert.True(manager.appDefinition.isFullVersion);

        manager = Relaunch(platform);
        // A new run starts unpaid even though "Bundle" still holds the key; only RestorePurchases
        // turns the full version back on.
        Assert.False(manager.appDefinition.isFullVersion);
        Assert.Equal(BootScene.FullVersionKey, PlayerPrefs.GetString("Bundle"));
        manager.storeKit.RestorePurchases();
        Engine.Run(0.5f);
        Assert.True(manager.appDefinition.isFullVersion);
    }

    [Fact]
    public void RateThisAppOpensTheStorePageAndRemembersTheRatedVersion()
    {
        GameManager manager = Launch();
        UI.rateThisApp.Show();
        UI.rateThisApp.OnTapRateButton();
        Engine.Run(0.5f);
        Assert.Contains("market://details?id=" + manager.appDefinition.appID, Application.openedURLs);
        // The rated version is saved under "LastRateVersion" as Application.version.
        Assert.Equal(Application.version, PlayerPrefs.GetString("LastRateVersion"));
        Assert.False(UI.rateThisApp.gameObject.activeSelf);
    }

    [Fact]
    public void EverySecondLaunchShowsRateThenMoreAppsCountedAcrossRuns()
    {
        // The counter starts at 2, and each of the three launches below adds one, ending at 5. The
        // first and third launches show a popup after 8 s, and the second shows none.
        PlayerPrefs.SetInt("ApplicationSessions", 2);
        Launch();
        Engine.Run(8f);
        Assert.True(Showing(UI.rateThisApp));
        Relaunch();
        Engine.Run(8f);
        Assert.Null(UI.actualPopup);
        Relaunch();
        Engine.Run(8f);
        Assert.True(Showing(UI.moreAppsPopup));
        Assert.Equal(5, PlayerPrefs.GetInt("ApplicationSessions"));
    }

    [Fact]
    public void AdBundleLoadsFromTheInfoItFetchedAndTheFullScreenAdLeadsThroughTheGateToTheStore()
    {
        using (var server = new LocalServer())
        {
            Launch(ServeBundle(server));
            AdBundleLoader loader = GameManager.instance.adBundleLoader;
            // The bundle comes from a real local server, so the wait uses Until's sleeps rather
            // than simulated seconds.
            Until(() => loader.isAdBundleLoaded);
            Assert.True(loader.isAdBundleLoaded);
            // The loader stores the bundle path and version it read from the info JSON.
            Assert.Equal(server.Url + "bundle", PlayerPrefs.GetString("AdBundleLoaderPath"));
            Assert.Equal(1, PlayerPrefs.GetInt("AdBundleLoaderLocalVersion"));

            UI.fullScreenPopup.Show();
            Engine.Run(0.5f);
            Assert.True(Showing(UI.fullScreenPopup));
            Assert.Equal("Farm Adventure", UI.fullScreenPopup.titleLabel.text);
            // Showing an ad sets its counter, keyed by app version and unit id, to 1; after the
            // download goes through the gate it becomes -1.
            Assert.Equal(1, PlayerPrefs.GetInt("FullScreenAd_" + Application.version + "_Farm"));
            UI.fullScreenPopup.OnTapDownloadButton();
            Engine.Run(0.5f);
            PassGate();
            Assert.Contains("market://details?id=com.example.farm", Application.openedURLs);
            Assert.Equal(-1, PlayerPrefs.GetInt("FullScreenAd_" + Application.version + "_Farm"));
        }
    }

    [Fact]
    public void MoreAppsShowsATileForEachOtherAppAndATileTapOpensItsStorePage()
    {
        using (var server = new LocalServer())
        {
            Launch(ServeBundle(server));
            Until(() => GameManager.instance.adBundleLoader.isAdBundleLoaded);
            UI.moreAppsPopup.Show();
            Engine.Run(0.5f);
            MoreAppsAd[] tiles = UI.moreAppsPopup.adsGroup.GetComponentsInChildren<MoreAppsAd>();
            // This app's own unit gets no tile, leaving Farm and Zoo in bundle order, so tiles[1]
            // is Zoo.
            Assert.Equal(new[] { "Farm", "Zoo" }, tiles.Select(t => t.Id));
            Assert.Equal("Zoo Adventure", tiles[1].title.text);

            tiles[1].OnTap();
            Engine.Run(0.5f);
            PassGate();
            Assert.Contains("market://details?id=com.example.zoo", Application.openedURLs);
        }
    }

    [Fact]
    public void MoreAppsButtonDropsInOnTheTitleWithAnotherAppsIconAndLeavesInPlay()
    {
        using (var server = new LocalServer())
        {
            GameManager manager = Launch(ServeBundle(server));
            MoreAppsButton button = UI.moreAppsButton.GetComponent<MoreAppsButton>();
            // The button appears only on the title screen once the bundle is loaded; the 2.5 s
            // that follow let it settle at y = 0.
            Until(() => manager.gameState == GameState.GameTitle && manager.adBundleLoader.isAdBundleLoaded);
            Engine.Run(2.5f);
            Assert.True(button.gameObject.activeInHierarchy);
            Assert.Equal(0f, button.moreAppsButtonGroup.anchoredPosition.y, 1);
            // The icon belongs to another app, here Farm, whose sprite carries that name.
            Assert.Equal("Farm", button.iconImage.sprite.name);
            UI.ShowMoreApps();
            Engine.Run(0.5f);
            Assert.True(Showing(UI.moreAppsPopup));

            manager.SetGameState(GameState.Playing);
            // Entering play hides the button at once, with no frame stepped.
            Assert.False(button.gameObject.activeSelf);
        }
    }

    [Fact]
    public void BackKeyClosesThePopupLeavesPlayAndAsksBeforeQuitting()
    {
        GameManager manager = Launch();
        UI.infoTextWindow.Show("Title", "Text");
        Engine.Run(0.5f);
        Input.PressKey(KeyCode.Escape);
        Engine.Run(0.5f);
        // On a popup, Escape closes it and leaves no current popup.
        Assert.Null(UI.actualPopup);

        manager.SetGameState(GameState.Playing);
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        // During play, Escape goes back to the title within one frame.
        Assert.Equal(GameState.GameTitle, manager.gameState);

        Input.PressKey(KeyCode.Escape);
        Engine.Run(0.5f);
        // On the title, Escape opens a confirmation in the info window, and its positive button
        // requests the quit.
        Assert.Same(UI.infoTextWindow, UI.actualPopup);
        UI.infoTextWindow.OnPositiveButtonTap();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void LoadSceneClosesTheCurtainReloadsTheSceneAndOpensIt()
    {
        // Starts through Program.Start; the first 8 s bring the app to a settled state before the
        // scene load.
        GameManager manager = Program.Start();
        Engine.Run(8f);
        GameDelegate before = GameDelegate.instance;
        manager.LoadScene(BootScene.GameSceneName);
        Engine.Run(0.7f);
        // Partway through the load the curtain is up.
        Assert.True(UI.curtain.curtainRootGroup.gameObject.activeSelf);
        Engine.Run(1.5f);
        // By 2.2 s the curtain is gone and a new GameDelegate exists. The old one is destroyed,
        // which Unity's object-to-bool conversion reports as false.
        Assert.False(UI.curtain.curtainRootGroup.gameObject.activeSelf);
        Assert.Equal(2, SceneManager.sceneCount);
        Assert.NotSame(before, GameDelegate.instance);
        Assert.False(before);
    }
}

/*
 * Builds the boot scene in code and returns its GameManager with the references a scene file would
 * hold already filled in. Build does its assembly inside the callback given to Engine.Build. It
 * creates the manager and its kits, the app definition and the store price, then the user
 * interface and the intro, both left inactive. UserInterface makes each window through Popup and
 * collects the six per-orientation popups by field name. It then writes them into UIController's
 * non-public fields by reflection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenraNia;
using static SceneBuilder;

/// <summary>The boot scene as Unity would load it: GameManager with its kits, the user interface and the intro.</summary>
public static class BootScene
{
    public const string GameSceneName = "Game";
    public const string InAppId = "com.calvilio.homeadventure.fullversion";
    public const string FullVersionKey = "HA-FV-3f9c61d2e8b74a05";

    public static GameManager Build()
    {
        GameManager manager = null;
        // manager is set inside the callback and returned once Engine.Build comes back, so the
        // caller gets whatever the callback assigned.
        Engine.Build(() =>
        {
            manager = Add<GameManager>("GameManager");
            Transform kits = manager.transform;
            manager.soundKit = Add<SoundKit>("SoundKit", kits);
            manager.analyticsKit = Add<AnalyticsKit>("AnalyticsKit", kits);
            manager.languageKit = Add<LanguageKit>("LanguageKit", kits);
            manager.storeKit = Wire(Add<StoreKit>("StoreKit", kits));
            manager.adBundleLoader = Add<AdBundleLoader>("AdBundleLoader", kits);
            // The more-apps bundle info address comes from the MOREAPPS_URL environment variable,
            // with a fixed local fallback when it is unset.
            manager.adBundleLoader.bundleInfoPHP = Environment.GetEnvironmentVariable("MOREAPPS_URL") ?? "http://127.0.0.1:9/moreappsbundle";
            manager.appDefinition = ScriptableObject.CreateInstance<AppDefinition>();
            manager.appDefinition.appNameID = "HomeAdventure";
            manager.appDefinition.appNameString = "Home Adventure";
            manager.appDefinition.appID = "0000000000";
            manager.appDefinition.inAppId = InAppId;
            manager.appDefinition.inAppPriceUSD = 2.99f;
            manager.appDefinition.fullVersionProtectionKey = FullVersionKey;
            // Registers the price in the purchasing catalogue before any store is created, so
            // products built later show it as their localized price: 2.99f converts to the decimal
            // 2.99 and is shown as "$2.99".
            UnityEngine.Purchasing.FakeStore.SetPrice(InAppId, (decimal)manager.appDefinition.inAppPriceUSD);
            manager.firstSceneName = GameSceneName;
            manager.userInterface = UserInterface().gameObject;
            // Built inactive, so the components on these objects get no OnEnable or Update until
            // something activates them.
            manager.userInterface.SetActive(false);
            manager.calviLioIntro = Intro().gameObject;
            manager.calviLioIntro.SetActive(false);
        });
        return manager;
    }

    /// <summary>
    /// The CanvasGroup is added first, so it is already on the object when the window component T
    /// is added.
    /// </summary>
    static T Popup<T>(string name, Transform parent) where T : PopupUIManagerWindowBase
    {
        GameObject go = UI(name, parent);
        go.AddComponent<CanvasGroup>();
        return Wire(go.AddComponent<T>());
    }

    static UIController UserInterface()
    {
        GameObject root = UI("UserInterface", null);
        root.AddComponent<Canvas>();
        UIController ui = root.AddComponent<UIController>();
        ui.curtain = Wire(UI("Curtain", root.transform).AddComponent<CalviLioCurtain>());
        ui.curtain.partsToBeColored = new[] { UI("Part", ui.curtain.transform).AddComponent<Image>() };
        ui.parentalGate = Popup<ParentalGate>("ParentalGate", root.transform);
        ui.rateThisApp = Popup<RateThisApp>("RateThisApp", root.transform);
        ui.infoTextWindow = Popup<InfoWindow>("InfoWindow", root.transform);
        ui.loadingWindow = Popup<LoadingWindow>("LoadingWindow", root.transform);
        // Keys are UIController field names built as prefix plus orientation, e.g. "moreAppsPopup"
        // + "Landscape" gives "moreAppsPopupLandscape"; three kinds times two orientations give
        // six entries.
        var orientations = new Dictionary<string, object>();
        foreach (string orientation in new[] { "Portrait", "Landscape" })
        {
            orientations["moreAppsPopup" + orientation] = Popup<MoreAppsPopup>("MoreAppsPopup" + orientation, root.transform);
            orientations["parentalControl" + orientation] = Popup<ParentalControl>("ParentalControl" + orientation, root.transform);
            orientations["fullScreenPopup" + orientation] = Popup<FullScreenPopup>("FullScreenPopup" + orientation, root.transform);
        }
        // Only the two more-apps popups get an ad tile, placed under each popup's adsGroup.
        foreach (MoreAppsPopup popup in new[] { orientations["moreAppsPopupPortrait"], orientations["moreAppsPopupLandscape"] })
            Wire(UI("AdTile", ((MoreAppsPopup)popup).adsGroup).AddComponent<MoreAppsAd>());
        Wire(root.AddComponent<AndroidButtonController>());
        ui.moreAppsButton = UI("MoreAppsButton", root.transform);  // its Button's OnClick calls ShowMoreApps
        MoreAppsButton moreApps = ui.moreAppsButton.AddComponent<MoreAppsButton>();
        moreApps.moreAppsButtonCanvas = ui.moreAppsButton.AddComponent<Canvas>();
        moreApps.moreAppsButtonGroup = (RectTransform)UI("Group", ui.moreAppsButton.transform).transform;
        moreApps.iconImage = UI("Icon", moreApps.moreAppsButtonGroup).AddComponent<Image>();
        moreApps.iconTransform = (RectTransform)moreApps.iconImage.transform;
        foreach (var field in orientations)
            typeof(UIController).GetField(field.Key, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(ui, field.Value);
        return Wire(ui);
    }

    static Intro Intro()
    {
        GameObject go = Obj("Intro");
        Animator animator = go.AddComponent<Animator>();
        // One non-looping 3-second state: after Play("IntroAnimation"), OnIntroStarted at 0 s is
        // sent at once and OnIntroEnded once 3 seconds have accumulated, both to the Intro script
        // on the same object.
        animator.AddState("IntroAnimation", 3f, false,
            new KeyValuePair<float, string>(0f, "OnIntroStarted"), new KeyValuePair<float, string>(3f, "OnIntroEnded"));
        Intro intro = go.AddComponent<Intro>();
        intro.introCanvas = Add<Canvas>("IntroCanvas", go.transform);
        return Wire(intro);
    }
}

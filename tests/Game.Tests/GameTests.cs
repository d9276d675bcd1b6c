/*
 * Runs the whole app from Program.Start and drives it along the flow a user sees: boot intro,
 * loading of the game scene, title, introduction and play. Tests reach the title and play through
 * timed runs and button handlers rather than by setting states, so the UI, camera and scene
 * objects are as the real flow leaves them. ToTitle runs 5 s, past the 4.1 s at which the boot
 * test first sees the GameTitle state. ToPlaying then taps Play and runs 10.5 s, past the 10 s
 * after which the introduction test finds Playing. Assertions read the shared instances that the
 * boot and game scenes set up.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class GameTests : GameTest
{
    readonly GameManager manager;

    /// <summary>
    /// Runs after the GameTest constructor, so each test starts the program on a reset engine with
    /// empty PlayerPrefs.
    /// </summary>
    public GameTests() { manager = Program.Start(); }

    void ToTitle() { Engine.Run(5f); }

    void ToPlaying()
    {
        ToTitle();
        GameUIManager.instance.OnTapOnPlayButton();
        Engine.Run(10.5f);
    }

    [Fact]
    public void BootRunsTheIntroLoadsTheGameSceneAndOpensTheCurtainOnTheTitle()
    {
        // The user interface is active before any step. After one step the state is Intro.
        Assert.True(manager.userInterface.activeSelf);
        Engine.Step();
        Assert.Equal(GameState.Intro, manager.gameState);
        Engine.Run(1.1f);
        Assert.Equal("IntroAnimation", manager.calviLioIntro.GetComponent<Animator>().currentState);
        Assert.Contains(manager.calviLioIntro.GetComponent<Intro>().introClip, AudioSource.played);
        // At 1.1 s the intro animation and clip are running and only one scene is loaded.
        Assert.Equal(1, SceneManager.sceneCount);

        Engine.Run(3f);
        // By 4.1 s the game scene has loaded as a second scene, with its GameDelegate. The curtain
        // is still shown then and is closed by 7.1 s.
        Assert.Equal(GameState.GameTitle, manager.gameState);
        Assert.Equal(2, SceneManager.sceneCount);
        Assert.NotNull(Object.FindObjectOfType<GameDelegate>());
        Assert.True(UIController.instance.curtain.curtainRootGroup.gameObject.activeSelf);
        Engine.Run(3f);
        Assert.False(UIController.instance.curtain.curtainRootGroup.gameObject.activeSelf);
    }

    [Fact]
    public void CameraTakesThePhoneFramingPiecesKeepToTheScreenEdgesAndDockedCharactersStandUpright()
    {
        while (Object.FindObjectOfType<GameDelegate>() == null) Engine.Step();
        CameraController2D framing = Camera.main.GetComponent<CameraController2D>();
        // GameTest sets the platform to Android, and the camera is expected at its phone position.
        Assert.Equal(framing.CameraPosition_Phone, Camera.main.transform.localPosition);

        ToPlaying();
        GameUIManager.instance.OnTapChangeRoomButton(1);
        Engine.Run(1.2f);
        Vector3 corner = Play.Screen(GameDelegate.instance.ambientLightSelection.topRightAnchor.position);
        // After a move one room right, the ambient-light top-right anchor must project onto the
        // screen's top-right corner and the dock's bottom anchor onto the bottom edge, each to the
        // nearest pixel.
        Assert.Equal(Screen.width, corner.x, 0);
        Assert.Equal(Screen.height, corner.y, 0);
        Assert.Equal(0f, Play.Screen(SceneController.instance.characterSelectionDock.bottomAnchor.position).y, 0);
        Assert.NotEqual(Quaternion.identity, Camera.main.transform.rotation);
        // The camera is tilted, yet after the dock slider is tapped and 1 s passes, every
        // character shown in the selection buttons must be unrotated.
        Play.Tap(Play.Centre(SceneController.instance.characterSelectionDock.slider.GetComponent<BoxCollider2D>()));
        Engine.Run(1f);
        Assert.All(SceneController.instance.characterSelectionDock.characterSelectionButtons, b => Assert.Equal(Quaternion.identity, b.originalCharacter.transform.rotation));
    }

    [Fact]
    public void StatesShowTheTitleOrTheMenuAndAllowTouchOnlyWhilePlaying()
    {
        ToTitle();
        Assert.True(GameDelegate.instance.GameTitle.gameObject.activeSelf);
        Assert.False(GameUIManager.instance.MenuButton.activeSelf);
        // On the title, touch raycasting is off and the camera blur is on. In Playing both are
        // reversed.
        Assert.False(GameDelegate.instance.touchRaycaster.enabled);
        Assert.True(Camera.main.GetComponent<BlurOptimized>().enabled);

        ToPlaying();
        Assert.Equal(GameState.Playing, manager.gameState);
        Assert.False(GameDelegate.instance.GameTitle.gameObject.activeSelf);
        Assert.True(GameUIManager.instance.MenuButton.activeSelf);
        Assert.True(GameUIManager.instance.LeftArrow.activeSelf && GameUIManager.instance.RightArrow.activeSelf);
        Assert.True(GameDelegate.instance.touchRaycaster.enabled);
        Assert.False(Camera.main.GetComponent<BlurOptimized>().enabled);

        Interactable shirt = GameDelegate.instance.GetComponent<Introduction>().FatherShirt2.interactable;
        Play.Drag(shirt.transform.position, shirt.transform.position + Vector3.up);
        Assert.True(shirt.DragAndDrop.IsDragging);
        // Pausing mid-drag must end the drag on the spot and turn the touch raycaster off, with no
        // step in between.
        manager.SetGameState(GameState.Paused);
        Assert.False(shirt.DragAndDrop.IsDragging);
        Assert.False(GameDelegate.instance.touchRaycaster.enabled);
    }

    [Fact]
    public void TitleAnimatesItsPiecesAndKeepsItsSmokeAndPlayButtonMoving()
    {
        ToTitle();
        Engine.Run(1f);
        GameTitleController title = GameDelegate.instance.GameTitle;
        Assert.Equal(Vector3.one, title.SweetTransform.localScale);
        Assert.Equal(1f, title.ButtonPlayImage.color.a, 2);
        // Both values are recorded, then checked to have changed 0.3 s later, which shows the
        // smoke and the play button keep animating.
        Vector3 smoke = title.Smoke1Transform.localPosition, button = title.ButtonPlayTransform.localScale;
        Engine.Run(0.3f);
        Assert.NotEqual(smoke, title.Smoke1Transform.localPosition);
        Assert.NotEqual(button, title.ButtonPlayTransform.localScale);
    }

    [Fact]
    public void MenuButtonsPlayGoHomeAndOpenTheParentalControlBehindTheGate()
    {
        ToPlaying();
        GameUIManager.instance.OnTapOnHomeButton();
        Assert.Equal(GameState.GameTitle, manager.gameState);
        Assert.True(GameDelegate.instance.GameTitle.gameObject.activeSelf);

        // After going home, the second tap on Play reaches Playing at once, with no run, unlike
        // the first tap in ToPlaying.
        GameUIManager.instance.OnTapOnPlayButton();
        Assert.Equal(GameState.Playing, manager.gameState);
        Assert.Contains(SceneSound.instance.GenericButton, AudioSource.played);

        GameUIManager.instance.OnTapOnParentalControlButton();
        Engine.Run(0.5f);
        Assert.Same(UIController.instance.parentalGate, UIController.instance.actualPopup);
        // The gate popup comes first. After ShellTests.PassGate the current popup must be the
        // parental control.
        ShellTests.PassGate();
        Assert.Same(UIController.instance.parentalControl, UIController.instance.actualPopup);
    }

    [Fact]
    public void IntroductionSeatsAnAdultWalksTheFamilyInAndEndsPlaying()
    {
        ToTitle();
        Introduction introduction = GameDelegate.instance.GetComponent<Introduction>();
        // The sofa already holds someone at the title, before Play is tapped.
        Assert.True(introduction.sofa.IsSomeoneCaptured);
        GameUIManager.instance.OnTapOnPlayButton();
        Assert.True(GameUIManager.instance.GameIntroGroup.activeSelf);
        Engine.Run(10f);

        Assert.Equal(GameState.Playing, manager.gameState);
        Assert.True(introduction.catBed.IsSomeoneCaptured);
        // After the introduction, room 1 holds six characters, the camera, door, light panel and
        // dock are at their end positions, and the knock clip has played.
        Assert.Equal(6, SceneController.instance.GetRoom(1).RoomCharacters.Count);
        Assert.Equal(new Vector3(9.5f, 5f, -9.7f), introduction.camera.localPosition);
        Assert.Equal(0f, introduction.houseDoor.localEulerAngles.y, 1);
        Assert.Contains(SceneSound.instance.KnockDoor, AudioSource.played);
        Assert.False(GameUIManager.instance.GameIntroGroup.activeSelf);
        Assert.Equal(0f, GameDelegate.instance.ambientLightSelection.transform.localPosition.x, 2);
        Assert.Equal(0f, introduction.dockSlider.dockTransform.localPosition.y, 2);
        foreach (CharacterOutfit outfit in introduction.charactersGroup.GetComponentsInChildren<CharacterOutfit>(true))
        {
            // Every outfit in the characters group, inactive ones included, has exactly one active
            // haircut and one active eye colour.
            Assert.Single(outfit.HairCuts, h => h.activeSelf);
            Assert.Single(outfit.EyeColors, e => e.activeSelf);
        }
        var family = SceneController.instance.GetRoom(1).RoomCharacters;
        OutfitType father = family.First(c => c.CharacterType == CharacterType.Adult_Male).characterOutfit;
        OutfitType mother = family.First(c => c.CharacterType == CharacterType.Adult_Female).characterOutfit;
        Assert.Contains(father, new[] { OutfitType.SHIRT1, OutfitType.SHIRT2 });
        Assert.Contains(mother, new[] { OutfitType.DRESS1, OutfitType.DRESS2 });
        // Each adult wears one of two outfits, and at least one of them must wear the second
        // choice.
        Assert.True(father == OutfitType.SHIRT2 || mother == OutfitType.DRESS2);
        foreach (Character a in family)  // on the floor or its seat, on nobody and nothing, clear of the others
        {
            if (!a.IsCaptured) Assert.Equal(1f, a.transform.position.y, 2);
            // Two characters count as clear only if they are 1.2 or more apart on x or on z. For
            // example, x 9.5 and 10.5 with equal z gives max(1.0, 0) = 1.0 and fails.
            Assert.All(family.Where(b => b != a), b => Assert.True(Mathf.Max(Mathf.Abs(a.transform.position.x - b.transform.position.x), Mathf.Abs(a.transform.position.z - b.transform.position.z)) >= 1.2f));
        }

        // Exactly one seated adult must exist. Dragging from the sofa's touch detector must start
        // dragging that adult, and releasing leaves neither the adult nor the sofa captured.
        Character seated = family.Single(c => c.IsCaptured && (c.CharacterType & CharacterType.Any_Adult) != 0);
        Play.Drag(Play.Centre(introduction.sofa.TouchDetector), new Vector3(9.5f, 1.5f, -1f));
        Assert.True(seated.GetComponent<Interactable>().DragAndDrop.IsDragging);
        Play.Release();
        Assert.False(seated.IsCaptured || introduction.sofa.IsSomeoneCaptured);
    }

    [Fact]
    public void ArrowsChangeRoomOnceASecondAndHideAtTheEnds()
    {
        ToPlaying();
        // The second tap comes before the first room change finishes. After 1.2 s the room is 0,
        // the camera x is 0, and only the right arrow shows at that end.
        GameUIManager.instance.OnTapChangeRoomButton(-1);
        GameUIManager.instance.OnTapChangeRoomButton(-1);
        Assert.Contains(SceneSound.instance.ChangeRoom, AudioSource.played);
        Engine.Run(1.2f);
        Assert.Equal(0, SceneController.instance.GetActualRoomNumber());
        Assert.Equal(0f, Camera.main.transform.position.x, 2);
        Assert.False(GameUIManager.instance.LeftArrow.activeSelf);
        Assert.True(GameUIManager.instance.RightArrow.activeSelf);
    }

    [Fact]
    public void BuyPanelShowsFromRoomThreeWithThePriceAndHidesBelow()
    {
        ToPlaying();
        GameUIManager ui = GameUIManager.instance;
        ui.OnTapChangeRoomButton(1);
        Engine.Run(1.2f);
        // After one step right the buy panel is hidden. After a second step it shows with the
        // store price text, and its particle scale changes within 0.2 s.
        Assert.False(ui.BuyFullVersionGroup.activeSelf);
        ui.OnTapChangeRoomButton(1);
        Engine.Run(1.2f);
        Assert.True(ui.BuyFullVersionGroup.activeSelf);
        Assert.Equal("$2.99", ui.BuyButtonText.text);
        Vector3 particle = ui.BuyFullVersionController.ParticleTransform.localScale;
        Engine.Run(0.2f);
        Assert.NotEqual(particle, ui.BuyFullVersionController.ParticleTransform.localScale);

        ui.OnTapChangeRoomButton(-1);
        Engine.Run(1.2f);
        Assert.False(ui.BuyFullVersionGroup.activeSelf);

        ui.OnTapChangeRoomButton(1);
        Engine.Run(1.2f);
        // The fake store is told to approve the next purchase of the app's product before the buy
        // tap and the gate.
        UnityEngine.Purchasing.FakeStore.ApproveNextPurchase(BootScene.InAppId);
        ui.BuyFullVersionController.OnBuyFullVersionTap();
        ShellTests.PassGate();
        Engine.Run(1.2f);
        // After the purchase the app is the full version. The panel is hidden and stays hidden
        // when moving one more room right.
        Assert.True(manager.appDefinition.isFullVersion);
        Assert.False(ui.BuyFullVersionGroup.activeSelf);
        ui.OnTapChangeRoomButton(1);
        Engine.Run(1.2f);
        Assert.False(ui.BuyFullVersionGroup.activeSelf);
    }
}

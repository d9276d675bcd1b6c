/*
 * Game scene tests that start the full program and check the features around the rooms by driving
 * them as a player would. The constructor starts the program and waits five seconds. `ToPlaying`
 * taps Play and waits until play has begun. `ToRoom2WithDockOpen` builds on that by moving one
 * room on and opening the character dock. The tests then drag characters between the dock and
 * rooms, work the day/night knob, curtains and lamps, swap clothes, and check outfit choices,
 * particle effects and the cars in the street.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using ZenraNia;

/// <summary>The game scene's pieces around the rooms: dock, day/night, curtains, lamps, clothes and effects.</summary>
public class SceneTests : GameTest
{
    readonly GameManager manager;
    CharacterSelectionDock Dock { get { return SceneController.instance.characterSelectionDock; } }
    /// <summary>
    /// `Bag` is the centre of the dock slider's box collider, where a tap or drag on the dock
    /// starts.
    /// </summary>
    Vector3 Bag { get { return Play.Centre(Dock.slider.GetComponent<BoxCollider2D>()); } }

    public SceneTests()
    {
        manager = Program.Start();
        // Five seconds lets the game come up before any test acts.
        Engine.Run(5f);
    }

    static void ToPlaying()
    {
        GameUIManager.instance.OnTapOnPlayButton();
        // 10.5 s covers the change from the menu to play.
        Engine.Run(10.5f);
    }

    static T Find<T>(string name) where T : Component
    {
        // `First` throws if no object of that type has the name, which fails the test.
        return Object.FindObjectsOfType<T>().First(c => c.name == name);
    }

    void ToRoom2WithDockOpen()
    {
        ToPlaying();
        // One step forward from the starting room reaches the room the tests read as `GetRoom(2)`.
        // The 1.2 s wait lets the room change finish before the bag is tapped.
        GameUIManager.instance.OnTapChangeRoomButton(1);
        Engine.Run(1.2f);
        Play.Tap(Bag);
        Engine.Run(1f);
    }

    [Fact]
    public void DockTapOpensItWithTheCharactersOfOtherRoomsAndARoomChangeClosesIt()
    {
        ToRoom2WithDockOpen();
        Assert.True(Dock.slider.dockOpened);
        // An open dock sits at local y 0.83, and each button holds its character as a child of the
        // button view.
        Assert.Equal(0.83f, Dock.slider.dockTransform.localPosition.y, 2);
        CharacterSelectionButton[] buttons = Dock.characterSelectionButtons.ToArray();
        Assert.All(buttons, b => Assert.Same(b.view, b.originalCharacter.transform.parent));
        Assert.All(buttons, b => Assert.True(b.originalCharacter.isCharacterInDock));

        Play.Tap(Bag);
        Engine.Run(0.6f);
        Assert.False(Dock.slider.dockOpened);
        // Closing the dock drops every button view to local y −1.3.
        Assert.All(buttons, b => Assert.Equal(-1.3f, b.view.localPosition.y, 2));

        Vector3 slider = Bag;
        // Dragging the slider up 150 pixels opens the dock, like the tap did.
        Play.DragAndDrop(slider, Play.Above(slider, 150f));
        Engine.Run(0.6f);
        Assert.True(Dock.slider.dockOpened);
        Assert.Equal(0.83f, Dock.slider.dockTransform.localPosition.y, 2);
        // Going back a room closes the dock and returns each docked character to `GetRoom(1)`, out
        // of the dock.
        GameUIManager.instance.OnTapChangeRoomButton(-1);
        Engine.Run(1.2f);
        Assert.False(Dock.slider.dockOpened);
        Assert.All(buttons, b => Assert.Same(SceneController.instance.GetRoom(1), b.originalCharacter.GetComponentInParent<RoomController>()));
        Assert.All(buttons, b => Assert.False(b.originalCharacter.isCharacterInDock));
    }

    [Fact]
    public void DraggingAButtonUpPullsItsCharacterIntoTheRoomUnderTheFinger()
    {
        ToRoom2WithDockOpen();
        CharacterSelectionButton button = Dock.characterSelectionButtons[2];
        Character son = button.originalCharacter;
        Vector3 start = button.touchDetector.transform.position;

        // Dragging a button up 300 pixels takes its character out of the dock. The character is
        // reparented into the current room and dragged at once, with dust particles, and the
        // button is hidden.
        Play.Drag(start, Play.Above(start, 300f));
        Assert.Contains(son, SceneController.instance.GetRoom(2).RoomCharacters);
        Assert.Same(SceneController.instance.GetRoom(2).transform, son.transform.parent);
        Assert.True(son.GetComponent<Interactable>().DragAndDrop.IsDragging);
        Assert.Contains(EffectsController.instance.DustParticles.GetComponentsInChildren<ParticleSystem>(), p => p.isPlaying);
        Assert.False(button.gameObject.activeSelf);
        Engine.Run(0.3f);
        // The remaining active buttons are sorted by x. `Zip` of the list with itself shifted by
        // one gives the four gaps between the five buttons, each expected to be 0.7.
        float[] places = Dock.characterSelectionButtons.Where(b => b.gameObject.activeSelf).Select(b => b.transform.localPosition.x).OrderBy(x => x).ToArray();
        Assert.Equal(5, places.Length);
        Assert.All(places.Skip(1).Zip(places, (a, b) => a - b), gap => Assert.Equal(0.7f, gap, 2));

        Vector3 before = son.transform.position;
        // The character keeps following the finger, moving more than 0.5 units, before it is
        // released.
        Play.MoveTo(new Vector3(21f, 2.5f, 0f));
        Assert.True(Vector3.Distance(before, son.transform.position) > 0.5f);
        Play.Release();
    }

    [Fact]
    public void CharacterDroppedOnTheOpenDockGoesBackToItsButton()
    {
        ToRoom2WithDockOpen();
        CharacterSelectionButton button = Dock.characterSelectionButtons[2];
        Character son = button.originalCharacter;
        Vector3 start = button.touchDetector.transform.position;
        Play.DragAndDrop(start, Play.Above(start, 300f));
        Engine.Run(1f);
        Assert.Contains(son, SceneController.instance.GetRoom(2).RoomCharacters);

        CharacterSelectionButton neighbour = Dock.characterSelectionButtons[3];
        // Dropping the son on the neighbouring button's left collider still sends him back to his
        // own button, which is shown again.
        Play.DragAndDrop(son.transform.position, Play.Below(neighbour.leftCollider.transform.position));
        Engine.Run(0.5f);
        Assert.DoesNotContain(son, SceneController.instance.GetRoom(2).RoomCharacters);
        Assert.True(button.gameObject.activeSelf);
        Assert.Same(button.view, son.transform.parent);
    }

    [Fact]
    public void CharacterDroppedOnTheOpenEmptyDockIsParkedThereAndPulledOutInAnotherRoom()
    {
        ToPlaying();
        Play.Tap(Bag);
        Engine.Run(1f);
        // The son is found by type among the first room's characters. He is dropped on the dock's
        // detector while the dock is open and empty.
        Character son = SceneController.instance.GetRoom(1).RoomCharacters.First(c => c.CharacterType == CharacterType.Kid_Male);
        Play.DragAndDrop(son.transform.position, Play.Below(Dock.characterDetector.transform.position));
        Engine.Run(0.5f);
        Assert.Same(son.selectionButton.view, son.transform.parent);
        Assert.DoesNotContain(son, SceneController.instance.GetRoom(1).RoomCharacters);

        GameUIManager.instance.OnTapChangeRoomButton(1);
        Engine.Run(1.2f);
        Play.Tap(Bag);
        Engine.Run(1f);
        // After the room change he is pulled out of his own button into the second room.
        Vector3 start = son.selectionButton.touchDetector.transform.position;
        Play.DragAndDrop(start, Play.Above(start, 300f));
        Assert.Contains(son, SceneController.instance.GetRoom(2).RoomCharacters);
    }

    [Fact]
    public void DayNightKnobDrivesTheLightTurnsLampsOnAndCollapsesAfterThreeSeconds()
    {
        ToPlaying();
        AmbientLightSelection selector = GameDelegate.instance.ambientLightSelection;
        GameObject nightLight = Find<AmbientLightReaction>("NightLight").target;
        Color day = RenderSettings.ambientLight;
        // The tap expands the selector: the knob drag detector comes on and the tap detector goes
        // off.
        Play.Tap(selector.tapDetector.transform.position);
        Engine.Run(0.5f);
        Assert.True(selector.knobDragDetector.activeSelf);
        Assert.False(selector.tapDetector.activeSelf);

        Vector3 knob = selector.sliderKnobTransform.position;
        // Dragging 1.2 units along the camera's right moves the knob to −0.25. The test expects
        // that to change the ambient light, set the day time to 1 and turn the lamps and night
        // light on.
        Play.DragAndDrop(knob, knob + Camera.main.transform.right * 1.2f);
        Assert.Equal(-0.25f, selector.sliderKnobTransform.localPosition.x, 2);
        Assert.NotEqual(day, RenderSettings.ambientLight);
        Assert.True(AmbientLight.LightIsTurnedOn);
        Assert.True(nightLight.activeSelf);
        Assert.Equal(1f, selector.ambientLight.actualDayTime, 2);

        // After 3.6 s without touch the selector collapses: the tap detector is back and the
        // slider group is at 0.7.
        Engine.Run(3.6f);
        Assert.True(selector.tapDetector.activeSelf);
        Assert.Equal(0.7f, selector.sliderGroup.localPosition.x, 2);
    }

    [Fact]
    public void DraggingACurtainDetectorClosesItWithinItsLimitsAndDimsTheSunbeam()
    {
        ToPlaying();
        Curtains curtains = Object.FindObjectOfType<Curtains>();
        Transform left = curtains.transform.Find("LeftDetector");
        // The light is set to 0 first, so the sunbeam alpha has a known starting value.
        curtains.ambientLight.UpdateLight(0f);
        float open = curtains.Sunbeam.startColor.a;

        Play.DragAndDrop(left.position, left.position + Vector3.right * 1f);
        // A one-unit drag leaves the left curtain part-closed (scale 0.5–0.8) and dims the
        // sunbeam.
        Assert.InRange(curtains.LeftCurtainView.localScale.x, 0.5f, 0.8f);
        Assert.True(curtains.Sunbeam.startColor.a < open);

        // A six-unit drag goes past the limit: the left curtain ends at scale 1 and the right at
        // 0.2.
        Play.DragAndDrop(left.position, left.position + Vector3.right * 6f);
        Assert.Equal(1f, curtains.LeftCurtainView.localScale.x);
        Assert.Equal(0.2f, curtains.RightCurtainView.localScale.x);
    }

    [Fact]
    public void LampTapSwitchesItsLightWithASquashAndTapParticles()
    {
        ToPlaying();
        ToggleLights lamp = Object.FindObjectOfType<ToggleLights>();
        Play.Tap(lamp.transform.position);
        Assert.True(lamp.LightObject.activeSelf);
        // Right after the tap the lamp is squashed wider than 1.05, with tap particles. It is back
        // to scale one after 0.6 s.
        Assert.True(lamp.LightView.localScale.x > 1.05f);
        Assert.Contains(EffectsController.instance.TapParticles.GetComponentsInChildren<ParticleSystem>(), p => p.isPlaying);
        Engine.Run(0.6f);
        Assert.Equal(Vector3.one, lamp.LightView.localScale);

        Play.Tap(lamp.transform.position);
        Assert.False(lamp.LightObject.activeSelf);
    }

    [Fact]
    public void ClothesDroppedOnAHeadSwapOutfitsWithTheCharacter()
    {
        ToPlaying();
        Introduction introduction = GameDelegate.instance.GetComponent<Introduction>();
        // The adult is picked as one that matches the `Any_Adult` flags and is standing. The adult
        // is moved to (9.5, 1.5) so the clothes can be dropped on the head.
        Character adult = SceneController.instance.GetRoom(1).RoomCharacters.First(c => (c.CharacterType & CharacterType.Any_Adult) != 0 && !c.isSitting);
        Clothes clothes = adult.CharacterType == CharacterType.Adult_Male ? introduction.FatherShirt2 : introduction.MotherDress2;
        Play.DragAndDrop(adult.transform.position, new Vector3(9.5f, 1.5f, 0f));
        Engine.Run(1f);
        // Both outfits are recorded so the swap can be checked in both directions.
        OutfitType worn = adult.characterOutfit, offered = clothes.outfitType;

        Play.DragAndDrop(clothes.transform.position, Play.Below(adult.HeadPivot.position));
        Assert.Equal(offered, adult.characterOutfit);
        Assert.Equal(worn, clothes.outfitType);
        Assert.Contains(SceneSound.instance.OnSuccess, AudioSource.played);
        Engine.Run(0.6f);
        Assert.Contains(adult.CharacterType == CharacterType.Adult_Male ? SceneSound.instance.FatherChangeClothes : SceneSound.instance.MotherChangeClothes, AudioSource.played);
    }

    [Fact]
    public void HairColourBeardAndEyesShowExactlyOneChoiceEach()
    {
        // Includes inactive characters, because this test runs before play begins.
        Character father = SceneController.instance.GetRoom(1).GetComponentsInChildren<Character>(true).First(c => c.CharacterType == CharacterType.Adult_Male);
        CharacterOutfit outfit = father.GetComponent<CharacterOutfit>();
        outfit.ToggleHairCut(true);
        outfit.ToggleHairColor(true);
        Assert.Single(outfit.HairCuts, h => h.activeSelf);
        // After both toggles with `true`, only entry 22 (5 × 4 + 3 − 1) of the haircuts is shown.
        Assert.True(outfit.HairCuts[5 * 4 + 3 - 1].activeSelf);

        outfit.ToggleHairCut();
        outfit.ToggleHairColor();
        // The plain toggles move the shown haircut to entry 3 (0 × 4 + 4 − 1). The beard then
        // shows only entry 7 (1 × 4 + 4 − 1).
        Assert.True(outfit.HairCuts[0 * 4 + 4 - 1].activeSelf);
        outfit.ToggleBeard();
        Assert.Single(outfit.Beards, b => b.activeSelf);
        Assert.True(outfit.Beards[1 * 4 + 4 - 1].activeSelf);
        outfit.SetRandomEyeColor();
        Assert.Single(outfit.EyeColors, e => e.activeSelf);
        outfit.ChangeOutfit(OutfitType.PIJAMA1);
        Assert.True(outfit.Pijama1Outfit[0].activeSelf && !outfit.Shirt1Outfit[0].activeSelf);
    }

    [Fact]
    public void EffectsTakeTheirParticlesInTurnAtTheTappedPoint()
    {
        EffectsController effects = EffectsController.instance;
        Vector2 point = new Vector2(300f, 200f);
        effects.ShowSuccessParticles(point);
        effects.ShowSuccessParticles(point);
        Transform first = effects.SuccessParticles.transform.GetChild(0), second = effects.SuccessParticles.transform.GetChild(1);
        Assert.True(first.GetComponent<ParticleSystem>().isPlaying && second.GetComponent<ParticleSystem>().isPlaying);
        // The first particle is placed 12 units along the camera ray through the tapped screen
        // point. The second uses the next child, at the same screen x.
        Assert.Equal(Camera.main.ScreenPointToRay(point).GetPoint(12f), first.position);
        Assert.Equal(point.x, Play.Screen(second.position).x, 1);
    }

    [Fact]
    public void StreetSendsOneCarAcrossThenTheNext()
    {
        EnvironmentController street = Object.FindObjectOfType<EnvironmentController>();
        // `Single` fails unless exactly one car is active at the start.
        Transform car = street.cars.Single(c => c.gameObject.activeSelf);
        Vector3 start = car.position;
        Engine.Run(6.5f);
        Assert.NotEqual(start.x, car.position.x);
        Engine.Run(10f);
        Assert.Single(street.cars, c => c.gameObject.activeSelf);
        // After 16.5 s one car is active. Either the first car is past ±19 on x, or another car
        // has taken its turn.
        Assert.True(Mathf.Abs(car.position.x) > 19f || car != street.cars.Single(c => c.gameObject.activeSelf));
    }
}

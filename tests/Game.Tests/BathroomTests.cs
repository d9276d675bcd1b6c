/*
 * Exercises the bathroom room's interactive pieces end to end. Each fact builds its objects
 * through Scene at positions from At, drives them with simulated drags, taps and releases from
 * Play, and advances time with Engine.Run. It then asserts on views, particles, states and
 * recorded audio. Kid, TakeOff and Playing are shared helpers. Order inside a fact matters,
 * because later assertions depend on state left by earlier gestures, such as a character dropped
 * into the shower before it is taken off again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BathroomTests : RoomTest
{
    /// <summary>
    /// The base receives Bathroom.Room, the same room that Kid passes when it places its member.
    /// </summary>
    public BathroomTests() : base(Bathroom.Room) { }

    /// <summary>
    /// Places a Kid_Male member named Son in the bathroom room at horizontal offset dx. Facts use
    /// negative offsets so the kid starts left of a fixture at a positive one, e.g. Kid(-2f)
    /// against a shower at At(0.5f).
    /// </summary>
    Character Kid(float dx)
    {
        return Scene(() => GameScene.Member("Son", CharacterType.Kid_Male, GameScene.Room(Bathroom.Room), At(dx)));
    }

    /// <summary>
    /// Drags from the seat's touch detector to the given point and releases, which lifts the
    /// captured character out. It then runs 0.3 seconds so the release has settled before callers
    /// assert; every caller passes a point with y 2.5.
    /// </summary>
    static void TakeOff(CaptureCharacter seat, Vector3 to)
    {
        Play.Drag(seat.TouchDetector.transform.position, to);
        Play.Release();
        Engine.Run(0.3f);
    }

    /// <summary>
    /// True when any AudioSource on the sound kit holds the clip, is playing and has a loop flag
    /// equal to looping. Asking with looping true therefore ignores a one-shot play of the same
    /// clip, and with no sources the result is false.
    /// </summary>
    static bool Playing(AudioClip clip, bool looping)
    {
        return GameManager.instance.soundKit.GetComponents<AudioSource>().Any(s => s.clip == clip && s.isPlaying && s.loop == looping);
    }

    [Fact]
    public void ShowerRunsForTheCharacterInsideLeavesDirtyClothesAndAPuddle()
    {
        Shower shower = Scene(() => Bathroom.Shower(At(0.5f)));
        Character son = Kid(-2f);
        DropOn(son, shower);
        // Everything in this block is expected straight after the drop with no time advanced:
        // particles, the looping water sound, clothes on the floor, the machine waiting for
        // clothes, and the puddle at full scale.
        Assert.True(shower.RunningWaterParticles.activeSelf);
        Assert.True(Playing(SceneSound.instance.RunningWater, true));
        Assert.All(shower.Clothes, c => Assert.True(c.IsInFloor));
        Assert.Equal(WashingMachineState.WAITING_CLOTHES, shower.WashingMachine.State);
        Assert.Equal(Vector3.one, shower.BathroomPuddle.PuddleView.localScale);

        // Lifting the character out at (-2, 2.5) must stop both the particles and the looping
        // sound.
        TakeOff(shower.GetComponent<CaptureCharacter>(), At(-2f, 2.5f));
        Assert.False(shower.RunningWaterParticles.activeSelf);
        Assert.False(Playing(SceneSound.instance.RunningWater, true));
    }

    [Fact]
    public void ShowerCurtainClosedKeepsCharactersOutAndTheTapRunsTheWaterAlone()
    {
        Shower shower = Scene(() => Bathroom.Shower(At(0.5f)));
        Character son = Kid(-2f);
        // The curtain starts at x scale 0.2. Each tap needs the 0.6 second run before its scale is
        // checked to two decimals.
        Assert.Equal(0.2f, shower.ShowerCurtainView.localScale.x, 2);
        Play.Tap(shower.showerCurtainTapDetector.transform.position);
        Engine.Run(0.6f);
        Assert.Equal(1f, shower.ShowerCurtainView.localScale.x, 2);
        // With the curtain at scale 1, the drop must be refused.
        DropOn(son, shower);
        Assert.False(shower.isCharacterInside);

        // The curtain goes back to 0.2, and then the shower tap alone toggles the water with
        // nobody inside. No time passes between a tap and its check, so the toggle is expected at
        // once.
        Play.Tap(shower.showerCurtainTapDetector.transform.position);
        Engine.Run(0.6f);
        Assert.Equal(0.2f, shower.ShowerCurtainView.localScale.x, 2);
        Play.Tap(shower.showerTapDetector.transform.position);
        Assert.True(shower.RunningWaterParticles.activeSelf);
        Play.Tap(shower.showerTapDetector.transform.position);
        Assert.False(shower.RunningWaterParticles.activeSelf);
    }

    [Fact]
    public void ShoweredCharacterIsWetWhenDroppedAndTheTowelDriesIt()
    {
        Shower shower = Scene(() => Bathroom.Shower(At(1.5f)));
        Character son = Kid(-1.5f);
        // The towel is placed at -3, left of the kid at -1.5, so its drag crosses toward the head.
        Interactable towel = Scene(() => Bathroom.Item("Towel", At(-3f), InteractableType.GENERIC, typeof(BathroomTowel)));
        Assert.False(son.WetParticles.activeSelf);
        DropOn(son, shower);
        TakeOff(shower.GetComponent<CaptureCharacter>(), At(0f, 2.5f));
        // The wet particles appear only after the kid leaves the shower, not before it entered.
        Assert.True(son.WetParticles.activeSelf);

        Engine.Run(0.5f);
        // The towel is checked while it is still held over the head, before the release.
        Play.Drag(towel.transform.position, Play.Below(son.HeadPivot.position));
        Assert.False(son.WetParticles.activeSelf);
        Play.Release();
    }

    [Fact]
    public void SpongeFoamsOverAShoweringCharacterOnly()
    {
        Shower shower = Scene(() => Bathroom.Shower(At(0.5f)));
        BathSponge sponge = Scene(() => Bathroom.Tool<BathSponge>("Sponge", At(-3f)));
        Character son = Kid(-2f);
        DropOn(son, shower);
        // The drag target is 0.8 above the shower's position, where the showering kid stands.
        // Moving to (3, 2.5) afterwards must stop the foam before the release.
        Play.Drag(sponge.transform.position, Play.Below(shower.transform.position + Vector3.up * 0.8f));
        Assert.True(sponge.spongeParticles.isPlaying);
        Play.MoveTo(At(3f, 2.5f));
        Assert.False(sponge.spongeParticles.isPlaying);
        Play.Release();
    }

    [Fact]
    public void WashingMachineTakesTheClothesThenDetergentThenWashes()
    {
        Shower shower = Scene(() => Bathroom.Shower(At(0.5f)));
        Interactable detergent = Scene(() => Bathroom.Item("Detergent", At(3.5f), InteractableType.WASHINGMACHINE_DETERGENT));
        Character son = Kid(-2f);
        DropOn(son, shower);
        // The kid is taken off and 0.5 seconds pass, so that the shower's clothes can be picked
        // up.
        TakeOff(shower.GetComponent<CaptureCharacter>(), At(-1.5f, 2.5f));
        Engine.Run(0.5f);
        WashingMachine machine = shower.WashingMachine;

        // The door angle is read while the first piece still hovers over the machine, so it must
        // lie between 90 and 135 degrees before the release.
        Play.Drag(shower.Clothes[0].transform.position, Play.Below(machine.transform.position));
        Assert.InRange(machine.WashingMachineDoor.localEulerAngles.y, 90f, 135f);
        Play.Release();
        Engine.Run(0.5f);
        // Only after both pieces are inside does the state move to WAITING_DETERGENT, and the
        // drawer reaches z -1.3 after another 1.5 seconds.
        DropOn(shower.Clothes[1], machine);
        Assert.All(shower.Clothes, c => Assert.True(c.IsInsideWashingMachine));
        Assert.Equal(WashingMachineState.WAITING_DETERGENT, machine.State);
        Engine.Run(1.5f);
        Assert.Equal(-1.3f, machine.DetergentDrawer.localPosition.z, 2);

        // The detergent starts the wash: WORKING after 1.2 seconds, then CLOSED after 2.2 more,
        // which is 3.4 seconds after the drop. Each stage has its own clip in AudioSource.played.
        DropOn(detergent, machine);
        Engine.Run(1.2f);
        Assert.Equal(WashingMachineState.WORKING, machine.State);
        Assert.Contains(SceneSound.instance.WashingMachine, AudioSource.played);
        Engine.Run(2.2f);
        Assert.Equal(WashingMachineState.CLOSED, machine.State);
        Assert.Contains(SceneSound.instance.WashingMachineEnd, AudioSource.played);
    }

    [Fact]
    public void MopShrinksThePuddleAwayAndSwingsWhileDragged()
    {
        Shower shower = Scene(() => Bathroom.Shower(At(0.5f)));
        BathroomMop mop = Scene(() => Bathroom.Tool<BathroomMop>("Mop", At(3f), InteractableType.BATHROOM_MOP));
        // The puddle is shown and given 0.5 seconds before the mop arrives.
        shower.BathroomPuddle.Show();
        Engine.Run(0.5f);
        // After the drag, 0.1 seconds must already tilt the mop view, and 2 more seconds must
        // shrink the puddle view to zero. The release alone must restore the identity rotation.
        Play.Drag(mop.transform.position, Play.Below(shower.BathroomPuddle.transform.position), 10);
        Engine.Run(0.1f);
        Assert.NotEqual(Quaternion.identity, mop.MopView.localRotation);
        Engine.Run(2f);
        Assert.Equal(Vector3.zero, shower.BathroomPuddle.PuddleView.localScale);
        Play.Release();
        Assert.Equal(Quaternion.identity, mop.MopView.localRotation);
    }

    [Fact]
    public void BroomSwingsWithDustAndSweepingSoundsWhileDragged()
    {
        Broom_MoveOnDrag broom = Scene(() => Bathroom.Tool<Broom_MoveOnDrag>("Broom", At(1f)));
        // The dust particles and the broom sound need 0.8 seconds of dragging. The release must
        // hide the dust and straighten the view at once.
        Play.Drag(broom.transform.position, At(2f, 2.5f));
        Engine.Run(0.8f);
        Assert.True(broom.DustParticles.activeSelf);
        Assert.Contains(SceneSound.instance.DusterBroom, AudioSource.played);
        Play.Release();
        Assert.False(broom.DustParticles.activeSelf);
        Assert.Equal(Quaternion.identity, broom.BroomView.localRotation);
    }

    [Fact]
    public void SoapTapSqueezesItWithBubblesAndTakesTapsAgainAfterTwoSeconds()
    {
        Soap soap = Scene(() => Bathroom.Soap(At(0f, 1.5f)));
        // The tap must at once show bubbles, scale the view above 1.05, play the clip and disable
        // the touch detector. The detector comes back after 2 seconds, so taps are refused until
        // then.
        Play.Tap(soap.transform.position);
        Assert.True(soap.Bubbles.activeSelf);
        Assert.True(soap.SoapView.localScale.x > 1.05f);
        Assert.Contains(SceneSound.instance.OnTapSoap, AudioSource.played);
        Assert.False(soap.touchDetector.enabled);
        Engine.Run(2f);
        Assert.True(soap.touchDetector.enabled);
    }

    [Fact]
    public void ToiletLidOpensForAHoveringCharacterWhoCanLeaveAfterASecondAndItFlushes()
    {
        Toilet toilet = Scene(() => Bathroom.Toilet(At(0.5f)));
        Character son = Kid(-2f);
        // The kid hovers under the toilet for 0.3 seconds, and the lid must stand between 85 and
        // 95 degrees before the drop.
        Play.Drag(son.transform.position, Play.Below(toilet.transform.position));
        Engine.Run(0.3f);
        Assert.InRange(toilet.ToiletTop.localEulerAngles.x, 85f, 95f);
        // The capture touch is off 0.3 seconds after the drop and on again 1 second later, so the
        // kid can only be lifted out after that.
        Play.Release();
        Engine.Run(0.3f);
        Assert.False(toilet.CaptureCharacterTouch.activeSelf);
        Engine.Run(1f);
        Assert.True(toilet.CaptureCharacterTouch.activeSelf);

        // Lifting the kid out must flush and put the lid back to an angle of 0, compared at zero
        // decimals.
        TakeOff(toilet.GetComponent<CaptureCharacter>(), At(-2f, 2.5f));
        Assert.Contains(SceneSound.instance.ToiletFlush, AudioSource.played);
        Assert.Equal(0f, toilet.ToiletTop.localEulerAngles.x, 0);
    }

    [Fact]
    public void PullingPaperShrinksTheRollUntilEmptyAndANewRollRefillsIt()
    {
        ToiletPaperDispenser dispenser = Scene(() => Bathroom.ToiletPaper(At(1f, 1.5f)));
        Interactable roll = Scene(() => Bathroom.Item("Roll", At(-2f), InteractableType.PAPER_ROLL, typeof(InteractableDisposable)));
        // The dispenser starts with five papers, and each pull removes one. Each pull ends at a
        // different point, i = 0 at x -1 up to i = 4 at x 1, with 0.4 seconds between pulls. After
        // five pulls the roll view is at zero scale and the detector is disabled.
        Engine.Run(0.5f);
        for (int i = 0; i < 5; i++)
        {
            Play.DragAndDrop(dispenser.TouchDetector.transform.position, At(-1f + i * 0.5f, 2.5f));
            Engine.Run(0.4f);
        }
        Assert.Equal(0, dispenser.RemainingPapers);
        Assert.Equal(Vector3.zero, dispenser.ToiletRollView.localScale);
        Assert.False(dispenser.TouchDetector.enabled);

        // Dropping the disposable roll must restore five papers and re-enable pulling.
        DropOn(roll, dispenser);
        Assert.Equal(5, dispenser.RemainingPapers);
        Assert.True(dispenser.TouchDetector.enabled);
    }

    [Fact]
    public void ToothbrushAndBathBrushOverAHeadBrushUntilTheyLeave()
    {
        Character son = Kid(0f);
        Bathroom_ToothBrush toothbrush = Scene(() => Bathroom.Tool<Bathroom_ToothBrush>("Toothbrush", At(2.5f)));
        BathroomBrush brush = Scene(() => Bathroom.BathBrush(At(-2.5f)));
        // Over the head, the toothbrush must start its particles, show the mouth and play the
        // brushing loop together. Moving back to x 2.5 and releasing must clear all three.
        Play.Drag(toothbrush.transform.position, Play.Below(son.HeadPivot.position));
        Assert.True(toothbrush.ToothbrushParticles.isPlaying && son.characterAnimation.Mouth.activeSelf);
        Assert.True(Playing(SceneSound.instance.BrushingTeeth, true));
        Play.MoveTo(At(2.5f, 2.5f));
        Play.Release();
        Assert.False(toothbrush.ToothbrushParticles.isPlaying || son.characterAnimation.Mouth.activeSelf);

        // The bath brush's particles come from the ParticleSystem on BrushEmitter. Here they must
        // stop as soon as the brush moves away, before the release.
        Play.Drag(brush.transform.position, Play.Below(son.HeadPivot.position));
        Assert.True(brush.BrushEmitter.GetComponent<ParticleSystem>().isPlaying);
        Play.MoveTo(At(-2.5f, 2.5f));
        Assert.False(brush.BrushEmitter.GetComponent<ParticleSystem>().isPlaying);
        Play.Release();
    }

    [Fact]
    public void StyleToolsChangeHairColourAndBeardButRefuseCats()
    {
        Character father = Scene(() => GameScene.Member("Father", CharacterType.Adult_Male, GameScene.Room(Bathroom.Room), At(0f)));
        Character cat = Scene(() => Props.Character("Cat", CharacterType.Cat, GameScene.Room(Bathroom.Room), At(-1.6f)));
        Interactable dryer = Scene(() => Bathroom.Styler("Dryer", At(2.5f), StyleType.HairColor, typeof(HairDryer))).GetComponent<Interactable>();
        Interactable shaver = Scene(() => Bathroom.Styler("Shaver", At(3.5f), StyleType.Beard, typeof(Shaver))).GetComponent<Interactable>();
        CharacterOutfit outfit = father.GetComponent<CharacterOutfit>();
        // The three toggles are switched on so that hair colour and beard changes can be seen on
        // the outfit.
        outfit.ToggleHairCut(true);
        outfit.ToggleHairColor(true);
        outfit.ToggleBeard(true);

        Play.Drag(dryer.transform.position, Play.Below(father.HeadPivot.position));
        Assert.True(Playing(SceneSound.instance.HairDryer, true));
        // After 1.2 seconds over the head, entry 5 * 4 + 4 - 1 = 23 of HairCuts must be active and
        // the dryer loop must have ended, all while the dryer is still held.
        Engine.Run(1.2f);
        Assert.True(outfit.HairCuts[5 * 4 + 4 - 1].activeSelf);
        Assert.False(Playing(SceneSound.instance.HairDryer, true));
        Play.Release();
        Engine.Run(1f);

        // A drop of the shaver on the head must at once activate entry 1 * 4 + 4 - 1 = 7 of
        // Beards.
        Play.DragAndDrop(shaver.transform.position, Play.Below(father.HeadPivot.position));
        Assert.True(outfit.Beards[1 * 4 + 4 - 1].activeSelf);
        Engine.Run(1f);

        // The starting position is recorded so that the refused dryer can be checked to return
        // within 0.1 of it after the release and 1 second.
        Vector3 start = dryer.DragAndDrop.GetInitialPosition();
        // Over the cat, the dryer must not play its loop. The father's hair entry 23 must also
        // stay active afterwards.
        Play.Drag(dryer.transform.position, Play.Below(cat.HeadPivot.position));
        Engine.Run(1.2f);
        Assert.False(Playing(SceneSound.instance.HairDryer, true));
        Play.Release();
        Engine.Run(1f);
        Assert.True(Vector3.Distance(start, dryer.transform.position) < 0.1f);
        Assert.True(outfit.HairCuts[5 * 4 + 4 - 1].activeSelf);
    }

    [Fact]
    public void PerfumeSpraysWhileDraggedAndThePlantWobblesOnATap()
    {
        Parfum perfume = Scene(() => Bathroom.Tool<Parfum>("Perfume", At(-1f)));
        Plant plant = Scene(() => Bathroom.Plant(At(2f, 1.5f)));
        // The spray particles show only while the drag is held and hide at once on release.
        Play.Drag(perfume.transform.position, At(0f, 2.5f));
        Assert.True(perfume.Particles.activeSelf);
        Play.Release();
        Assert.False(perfume.Particles.activeSelf);

        Play.Tap(plant.transform.position);
        // The plant tap scales the view above 1.05 at once, and the view is back to exactly one
        // after 0.6 seconds.
        Assert.True(plant.PlantView.localScale.x > 1.05f);
        Engine.Run(0.6f);
        Assert.Equal(Vector3.one, plant.PlantView.localScale);
    }

    [Fact]
    public void SinkTapRunsAndStopsTheWaterOnATap()
    {
        Bathroom_Tap tap = Scene(() => Bathroom.Sink(At(0f, 1.5f)));
        RoomController room = SceneController.instance.GetRoom(Bathroom.Room);
        Play.Tap(tap.transform.position);
        Assert.True(tap.IsRunningWater && tap.Water.activeSelf);
        // The first tap must leave exactly one looping running-water source in the room's
        // RoomAudioSources. The second tap must leave that list empty, not merely stopped.
        Assert.Single(room.RoomAudioSources, s => s.clip == SceneSound.instance.RunningWater && s.loop);
        Play.Tap(tap.transform.position);
        Assert.False(tap.IsRunningWater || tap.Water.activeSelf);
        Assert.Empty(room.RoomAudioSources);
    }

    [Fact]
    public void LaundryHangsOnTheLineAtItsTypesPlaceAndGoesBackToTheBasket()
    {
        ClothesLine line = Scene(() => Bathroom.Laundry(At(-2f)));
        // After 0.5 seconds the basket content must stand at full y scale 1, which later shows
        // that a piece was taken.
        Engine.Run(0.5f);
        LaundryFlasket basket = line.FlasketCluster.GetComponent<LaundryFlasket>();
        float full = basket.FlasketContent.localScale.y;
        Assert.Equal(1f, full, 2);

        Play.Drag(basket.transform.position, At(-1f, 2.5f));
        // Dragging the basket hands out a piece, found as the first Interactable in the room whose
        // DragAndDrop is dragging; First throws if none is.
        Interactable cloth = SceneController.instance.GetRoom(Bathroom.Room).GetComponentsInChildren<Interactable>().First(i => i.DragAndDrop.IsDragging);
        Play.MoveTo(Play.Below(line.transform.position));
        Play.Release();
        Engine.Run(0.5f);
        // The expected spot on the line follows the piece's type: DRESS uses DressView, SOCKS uses
        // SocksView, and any other type uses TshirtView.
        Transform view = cloth.GetComponent<LaundryClothes>().Type == LaundryClothesType.DRESS ? line.DressView
            : cloth.GetComponent<LaundryClothes>().Type == LaundryClothesType.SOCKS ? line.SocksView : line.TshirtView;
        Assert.True(view.gameObject.activeSelf);
        Assert.Equal(view.localPosition, cloth.transform.localPosition);
        Assert.True(basket.FlasketContent.localScale.y < full);
        // The hung view's world rotation is sampled and must differ 1 second later, which shows
        // the piece swaying.
        Quaternion sway = view.rotation;
        Engine.Run(1f);
        Assert.NotEqual(sway, view.rotation);

        // Dragging the line's Touch child must hide the view and put the piece back under the
        // basket's cluster.
        Play.Drag(line.transform.Find("Touch").position, At(-1f, 2.5f));
        Assert.False(view.gameObject.activeSelf);
        Assert.Same(line.FlasketCluster, cloth.InteractableCluster.ParentCluster);
        Play.Release();
    }
}

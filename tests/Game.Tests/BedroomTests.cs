/*
 * Exercises the bedroom's furniture, toys and props. The class derives from StageTest rather than
 * a room test, so it defines its own At and places members with GameScene.Room() without a room
 * argument. Each fact builds its pieces through Scene, drives them with Play gestures and Engine
 * time, then asserts on parenting, colliders, animation states, rotations and recorded audio.
 * HandTo gives a character a plush first, so that beds, cradles and the guitar can be checked for
 * clearing the hand.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BedroomTests : StageTest
{
    /// <summary>
    /// z is always 0 and y defaults to 1, so At(8.5f) is (8.5, 1, 0).
    /// </summary>
    static Vector3 At(float x, float y = 1f) { return new Vector3(x, y, 0f); }

    static Character Member(string name, CharacterType type, float x)
    {
        return Scene(() => GameScene.Member(name, type, GameScene.Room(), At(x)));
    }

    /// <summary>
    /// Drops the plush on the left arm receiver; callers then expect LeftHandInteractable to be
    /// set.
    /// </summary>
    static void HandTo(Character character, BedPlush plush)
    {
        DropOn(plush, character.LeftArmReceiver);
    }

    [Fact]
    public void CradleLaysTheBabyDownPushesHandItemsAwayAndKeepsAPlushBeside()
    {
        Cradle cradle = Scene(() => Bedroom.Cradle(At(10.5f, 0.8f)));
        Character baby = Member("Baby", CharacterType.Baby, 8.5f);
        BedPlush plush = Scene(() => Bedroom.Plush(At(7f)));
        HandTo(baby, plush);
        Assert.NotNull(baby.LeftHandInteractable);

        // Lying down must empty the baby's hand. The plush must move under cradleView with its
        // touch collider disabled, and lifting the baby out must re-enable that collider.
        DropOn(baby, cradle);
        Assert.True(baby.isLying);
        Assert.Null(baby.LeftHandInteractable);
        Assert.Same(cradle.cradleView, plush.transform.parent);
        Assert.False(plush.GetComponent<Interactable>().TouchCollider.enabled);

        Play.Drag(cradle.GetComponent<CaptureCharacter>().TouchDetector.transform.position, At(8f, 2.5f));
        Play.Release();
        Engine.Run(0.3f);
        Assert.False(baby.isLying);
        Assert.True(plush.GetComponent<Interactable>().TouchCollider.enabled);
    }

    [Fact]
    public void PlushesFillTheLeftThenTheRightPlaceAndDraggingOneOutFreesIt()
    {
        // The true flag lets this bed keep plushes; the same call with false pushes a held plush
        // away in a later fact.
        KidsBed bed = Scene(() => Bedroom.KidsBed(At(10.5f, 0.8f), true));
        BedPlush first = Scene(() => Bedroom.Plush(At(7f))), second = Scene(() => Bedroom.Plush(At(8f))), third = Scene(() => Bedroom.Plush(At(12.5f)));
        DropOn(first, bed);
        DropOn(second, bed);
        Assert.Same(bed.BedView, first.transform.parent);
        // The first plush sits at local x 0.5 and the second at -0.5. Dragging the first out
        // parents it to the actual room, and its 0.5 place is then free for the third.
        Assert.Equal(0.5f, first.transform.localPosition.x, 2);
        Assert.Equal(-0.5f, second.transform.localPosition.x, 2);

        Play.DragAndDrop(first.transform.position, At(7f, 2.5f));
        Assert.Same(SceneController.instance.GetActualRoom().transform, first.transform.parent);
        DropOn(third, bed);
        Assert.Same(bed.BedView, third.transform.parent);
        Assert.Equal(0.5f, third.transform.localPosition.x, 2);
    }

    [Fact]
    public void APlushPushedOutOfTheBedLaterLiesInTheCradleAndDraggingItOutFreesItsPlace()
    {
        KidsBed bed = Scene(() => Bedroom.KidsBed(At(10.5f, 0.8f), true));
        Cradle cradle = Scene(() => Bedroom.Cradle(At(6.5f, 0.8f)));
        Character son = Member("Son", CharacterType.Kid_Male, 8.5f);
        BedPlush first = Scene(() => Bedroom.Plush(At(12.5f))), second = Scene(() => Bedroom.Plush(At(13f)));
        DropOn(first, bed);
        HandTo(son, second);
        // The son brings the second plush into a bed already holding the first. After 1 second the
        // second belongs to the bed view and the first does not.
        DropOn(son, bed);
        Engine.Run(1f);
        Assert.Same(bed.BedView, second.transform.parent);
        Assert.NotSame(bed.BedView, first.transform.parent);

        // The son is lifted out before the first plush goes to the cradle.
        Play.DragAndDrop(bed.GetComponent<CaptureCharacter>().TouchDetector.transform.position, At(13f, 2.5f));
        Engine.Run(1f);
        DropOn(first, cradle);
        Assert.Same(cradle.cradleView, first.transform.parent);
        // The plush is dragged out of the cradle and dropped back. It must land at local x 0.3,
        // which shows that leaving freed its place.
        Play.DragAndDrop(first.transform.position, At(8f, 2.5f));
        Engine.Run(1f);
        DropOn(first, cradle);
        Assert.Equal(0.3f, first.transform.localPosition.x, 2);
    }

    [Fact]
    public void PullingTheBlanketUpPutsTheOccupantToSleepAndDownWakesIt()
    {
        KidsBed bed = Scene(() => Bedroom.KidsBed(At(10f, 0.8f), false));
        Character son = Member("Son", CharacterType.Kid_Male, 8f);
        DropOn(son, bed);
        Assert.True(son.isLying);
        // BlanketTouch is found by child name; Find returns null if no child has that name.
        Transform blanket = bed.transform.Find("BlanketTouch");

        // A drag 1.5 upward must give sleep, the ZZZ view, smiling eyes and the sleeping clip
        // together. A drag 1.5 downward must clear sleep and ZZZ.
        Play.DragAndDrop(blanket.position, blanket.position + Vector3.up * 1.5f);
        Assert.True(son.isSleeping && bed.SleepingZZZ.activeSelf);
        Assert.True(son.characterAnimation.EyesSmile.activeSelf);
        Assert.Contains(SceneSound.instance.CharacterSleeping, AudioSource.played);

        Play.DragAndDrop(blanket.position, blanket.position + Vector3.down * 1.5f);
        Assert.False(son.isSleeping || bed.SleepingZZZ.activeSelf);
    }

    [Fact]
    public void KidsBedTakesAKidAndPushesAPlushAwayWhenItAllowsNone()
    {
        KidsBed bed = Scene(() => Bedroom.KidsBed(At(10.5f, 0.8f), false));
        Character daughter = Member("Daughter", CharacterType.Kid_Female, 8.5f);
        BedPlush plush = Scene(() => Bedroom.Plush(At(7f)));
        HandTo(daughter, plush);
        DropOn(daughter, bed);
        Assert.True(daughter.isLying);
        // The sit animation state is compared by its exact name, and the pushed plush must end
        // outside the bed with a non-kinematic rigidbody.
        Assert.Equal("Kid Idle Sit", daughter.GetComponent<Interactable>().View.GetComponent<Animator>().currentState);
        Assert.Null(daughter.LeftHandInteractable);
        Assert.NotSame(bed.BedView, plush.transform.parent);
        Assert.False(plush.GetComponent<Interactable>().Rigidbody.isKinematic);
    }

    [Fact]
    public void CradleRocksOnATapOfItsBlanketOrOccupantAndItsDecorationChanges()
    {
        Cradle cradle = Scene(() => Bedroom.Cradle(At(10.5f, 0.8f)));
        // After 1 second the first decoration child is at full scale and the second is hidden. The
        // decoration tap at the end must swap them.
        Engine.Run(1f);
        Assert.Equal(Vector3.one, cradle.cradleDecorationsGroup.GetChild(0).localScale);
        Assert.False(cradle.cradleDecorationsGroup.GetChild(1).gameObject.activeSelf);

        // A tap on the blanket must rock the view to a z angle between 5 and 10.5 within 0.5
        // seconds and play the rocking clip. The rocking must settle to identity 6.5 seconds
        // later.
        Play.Tap(cradle.transform.Find("BlanketTouch").position);
        Engine.Run(0.5f);
        Assert.InRange(cradle.cradleView.localEulerAngles.z, 5f, 10.5f);
        Assert.Contains(SceneSound.instance.BedRocking, AudioSource.played);
        Engine.Run(6.5f);
        Assert.Equal(Quaternion.identity, cradle.cradleView.localRotation);

        Character baby = Member("Baby", CharacterType.Baby, 8.5f);
        DropOn(baby, cradle);
        // With the baby inside, a tap on the capture detector must rock the cradle to the same
        // range.
        Play.Tap(cradle.GetComponent<CaptureCharacter>().TouchDetector.transform.position);
        Engine.Run(0.5f);
        Assert.InRange(cradle.cradleView.localEulerAngles.z, 5f, 10.5f);

        Play.Tap(cradle.cradleDecorationsGroup.position);
        Assert.True(cradle.cradleDecorationsGroup.GetChild(1).gameObject.activeSelf);
        Assert.False(cradle.cradleDecorationsGroup.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void RockingChairRocksWhileSomeoneSitsAndSettlesAfter()
    {
        RockinChair chair = Scene(() => Bedroom.RockingChair(At(10.5f, 0.8f)));
        Character mother = Member("Mother", CharacterType.Adult_Female, 8.5f);
        DropOn(mother, chair);
        Engine.Run(0.5f);
        // The chair must rock within 0.5 seconds of the sit and be back at identity 1.5 seconds
        // after the mother leaves.
        Assert.NotEqual(Quaternion.identity, chair.RockingChairView.localRotation);

        Play.Drag(chair.GetComponent<CaptureCharacter>().TouchDetector.transform.position, At(8f, 2.5f));
        Play.Release();
        Engine.Run(1.5f);
        Assert.Equal(Quaternion.identity, chair.RockingChairView.localRotation);
    }

    [Fact]
    public void RocketAndTruckPlayOnceAtRestAndCanBePlayedAgain()
    {
        Rocket rocket = Scene(() => Bedroom.Toy<Rocket>("Rocket", At(9f)));
        Truck truck = Scene(() => Bedroom.Toy<Truck>("Truck", At(11f)));
        // After the drop, the rocket animator runs at speed 1 with smoke and the launch clip 2
        // seconds in. It must stop at speed 0 and no longer be busy 3.5 seconds later.
        Engine.Run(0.5f);
        Play.DragAndDrop(rocket.transform.position, At(9f, 2f));
        Engine.Run(2f);
        Assert.Equal(1f, rocket.Animator.speed);
        Assert.True(rocket.SmokeParticles.activeSelf);
        Assert.Contains(SceneSound.instance.RocketLaunch, AudioSource.played);
        Engine.Run(3.5f);
        Assert.Equal(0f, rocket.Animator.speed);
        Assert.False(rocket.GetComponent<Interactable>().GetBusy());

        // The truck's ladder must be rotated 2.8 seconds after the drop, and the truck must be
        // free again 2 seconds later.
        Play.DragAndDrop(truck.transform.position, At(11f, 2f));
        Engine.Run(2.8f);
        Assert.NotEqual(Quaternion.identity, truck.Ladder_1.localRotation);
        Engine.Run(2f);
        Assert.False(truck.GetComponent<Interactable>().GetBusy());
    }

    [Fact]
    public void LaptopTapClosesAndOpensTheLid()
    {
        Laptop_OpenScreen laptop = Scene(() => Bedroom.Laptop(At(10f, 1.5f)));
        Play.Tap(laptop.transform.position);
        Engine.Run(0.4f);
        // Each tap needs 0.4 seconds: the first brings the screen's x angle to 270, and the second
        // brings it back to identity.
        Assert.Equal(270f, laptop.Screen.localEulerAngles.x, 1);
        Play.Tap(laptop.transform.position);
        Engine.Run(0.4f);
        Assert.Equal(Quaternion.identity, laptop.Screen.localRotation);
    }

    [Fact]
    public void ClosetAndWardrobeDoorsLetTheirClothesBeTouchedOnlyWhileOpenAndAWallDoorOpensOnATap()
    {
        // One shirt is handed to both the closet and the wardrobe, so its collider shows which
        // door state governs touch.
        Clothes shirt = Scene(() => GameScene.Outfit("Shirt", CharacterType.Adult_Male, OutfitType.SHIRT2, 0f));
        Door closet = Scene(() => Bedroom.Closet<ClosetDoor>("Closet", At(8f, 1.5f), shirt));
        Door wardrobe = Scene(() => Bedroom.Closet<WardrobeDoors>("Wardrobe", At(11f, 1.5f), shirt));
        DoorTapDetector wallDoor = Scene(() => Bedroom.WallDoor(At(12.5f, 1.5f)));
        Assert.False(shirt.interactable.TouchCollider.enabled);

        // The closet toggles the shirt collider at once on each tap, while the wardrobe needs 0.5
        // seconds and turns its left door to y 270.
        Play.Tap(closet.transform.position);
        Assert.True(shirt.interactable.TouchCollider.enabled);
        Play.Tap(closet.transform.position);
        Assert.False(shirt.interactable.TouchCollider.enabled);

        Play.Tap(wardrobe.transform.position);
        Engine.Run(0.5f);
        Assert.True(shirt.interactable.TouchCollider.enabled);
        Assert.Equal(270f, wardrobe.GetComponent<WardrobeDoors>().LeftDoorTransform.localEulerAngles.y, 1);

        Play.Tap(wallDoor.transform.position);
        Assert.True(wallDoor.door.GetIfDoorOpen());
    }

    [Fact]
    public void AlarmClocksJumpAndRingOnATap()
    {
        BedroomAlarm_Animate alarm = Scene(() => Bedroom.Alarm(At(9f, 1.5f)));
        AlarmClock clock = Scene(() => Bedroom.AlarmClock(At(11f, 1.5f)));
        // After 0.2 seconds the alarm view must be above y 0.2. It must be back at 0 after 1.6
        // more seconds.
        Play.Tap(alarm.transform.position);
        Engine.Run(0.2f);
        Assert.True(alarm.AlarmView.localPosition.y > 0.2f);
        Assert.Contains(SceneSound.instance.OnTapAlarmClock, AudioSource.played);
        Engine.Run(1.6f);
        Assert.Equal(0f, alarm.AlarmView.localPosition.y, 2);

        Play.Tap(clock.transform.position);
        Assert.Equal("Alarm Clock", clock.Animator.currentState);
    }

    [Fact]
    public void DiaperOnTheBabysHeadChangesItsDiaperAndTheBagOffersTheNextOne()
    {
        Character baby = Member("Baby", CharacterType.Baby, 8.5f);
        // The baby starts in DIAPER1, and the diaper the bag hands out is expected to be DIAPER2.
        baby.GetComponent<CharacterOutfit>().ChangeOutfit(OutfitType.DIAPER1);
        BabyDiapers diaper = Scene(() => Bedroom.Diapers(At(11f), baby));
        Engine.Run(0.5f);
        // The bag is the parent cluster of the diaper's cluster, and dragging from it prepares the
        // diaper.
        ReceiverCluster bag = diaper.GetComponent<Interactable>().InteractableCluster.ParentCluster;

        Play.Drag(bag.transform.position, At(10f, 2.5f));
        Assert.Equal(OutfitType.DIAPER2, diaper.outfitType);
        Play.MoveTo(Play.Below(baby.HeadPivot.position));
        Play.Release();
        // After the release on the head and 0.7 seconds, the baby wears DIAPER2 with the Baby
        // Wearing state, and the bag holds one member again.
        Engine.Run(0.7f);
        Assert.Equal(OutfitType.DIAPER2, baby.characterOutfit);
        Assert.True(baby.GetComponent<CharacterOutfit>().Diaper2.activeSelf);
        Assert.Equal("Baby Wearing", baby.GetComponent<Interactable>().View.GetComponent<Animator>().currentState);
        Assert.Equal(1, bag.ActualClusterMembers);

        // A second drag from the bag must offer DIAPER3. Released away from the baby, it must
        // leave the bag at one member again after 0.6 seconds.
        Play.Drag(bag.transform.position, At(10f, 2.5f));
        Assert.Equal(OutfitType.DIAPER3, diaper.outfitType);
        Play.Release();
        Engine.Run(0.6f);
        Assert.Equal(1, bag.ActualClusterMembers);
    }

    [Fact]
    public void StarSkyScrollsItsTexture()
    {
        Stars_MoveOffset stars = Scene(() => Bedroom.Stars(At(10f, 3f)));
        Engine.Run(1f);
        // The material's main texture offset must pass x 0.05 after 1 second.
        Assert.True(stars.GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex").x > 0.05f);
    }

    [Fact]
    public void CleanHousePiecesSwingRingSquashChangeMusicAndRoll()
    {
        Duster_MoveOnDrag duster = Scene(() => Bedroom.Handheld<Duster_MoveOnDrag>("Duster", At(8f)));
        Play.Drag(duster.transform.position, At(9f, 2.5f));
        // The duster needs 0.8 seconds of dragging for dust and sound, and the release hides the
        // dust at once.
        Engine.Run(0.8f);
        Assert.True(duster.DustParticles.activeSelf);
        Assert.Contains(SceneSound.instance.DusterBroom, AudioSource.played);
        Play.Release();
        Assert.False(duster.DustParticles.activeSelf);

        Plant_Animate plant = Scene(() => Bedroom.Plant(At(12f, 1.5f)));
        Play.Tap(plant.transform.position);
        Assert.True(plant.PlantView.localScale.x > 1.05f);

        Radio radio = Scene(() => Bedroom.Radio(At(7f, 1.5f)));
        Play.Tap(radio.transform.position);
        Engine.Run(1.2f);
        // After one tap and 1.2 seconds, the last clip played from Musics must be Musics[1]; Last
        // throws if no music was played.
        Assert.Equal(SceneController.instance.Musics[1], AudioSource.played.Last(c => SceneController.instance.Musics.Contains(c)));
    }

    [Fact]
    public void PhoneRingsAfterAWhileOfPlayAndTalksWhenPickedUp()
    {
        // Seeding Unity's random generator with 3 makes the ring time repeat from run to run. The
        // loop then steps up to 150 * 120 = 18000 frames and stops as soon as the ring clip is
        // recorded.
        Random.InitState(3);
        Phone_Ring phone = Scene(() => Bedroom.Handheld<Phone_Ring>("Phone", At(10f)));
        for (int i = 0; i < 150 * 120 && !AudioSource.played.Contains(SceneSound.instance.PhoneRing); i++) Engine.Step();
        Assert.Contains(SceneSound.instance.PhoneRing, AudioSource.played);

        // Picking the phone up must show the talk particles and play the conversation clip, and
        // the release must hide the particles.
        Play.Drag(phone.transform.position, At(9f, 2.5f));
        Assert.True(phone.TalkParticles.activeSelf);
        Assert.Contains(SceneSound.instance.PhoneConversation, AudioSource.played);
        Play.Release();
        Assert.False(phone.TalkParticles.activeSelf);
    }

    [Fact]
    public void SkateRollsItsRiderAndBouncesOffAWall()
    {
        Skate skate = Scene(() => Bedroom.Skate(At(10f, 1.2f)));
        Scene(() => Bedroom.Wall(At(9.35f)));
        Character son = Member("Son", CharacterType.Kid_Male, 11.5f);
        Engine.Run(0.5f);
        // The wall at x 9.35 is left of the skate at 10. After 0.5 seconds the start x is
        // recorded, and leftmost then tracks the smallest x over the 60 steps after the son is
        // dropped on.
        float start = skate.transform.position.x, leftmost = start;
        Play.Drag(son.transform.position, Play.Below(skate.transform.position));
        Play.Release();
        Assert.Contains(SceneSound.instance.OnSkateRolling, AudioSource.played);
        for (int i = 0; i < 60; i++) { Engine.Step(); leftmost = Mathf.Min(leftmost, skate.transform.position.x); }
        // The skate must first get more than 0.05 left of its start. It must end more than 0.05
        // right of its leftmost point, which shows a bounce.
        Assert.True(leftmost < start - 0.05f);
        Assert.True(skate.transform.position.x > leftmost + 0.05f);
        Assert.Same(skate.GetComponent<CaptureCharacter>().ParentAnchorWhenCaptured, son.transform.parent);
    }

    [Fact]
    public void TricycleRidesItsPathWithAKidAndStopsWhenTheKidGetsOff()
    {
        Tricycle_RideCharacter tricycle = Scene(() => Bedroom.Tricycle(At(10f, 0.8f), new Vector3(10f, 0.8f, 0f), new Vector3(12f, 0.8f, 0f)));
        Character son = Member("Son", CharacterType.Kid_Male, 8f);
        DropOn(son, tricycle);
        Quaternion pedals = tricycle.TricyclePedals.transform.localRotation;
        // Holds the closest distance reached to each path end, (10, 0.8) and (12, 0.8); both must
        // fall under 0.1 within the 300 steps.
        float[] nearest = { float.MaxValue, float.MaxValue };
        for (int i = 0; i < 300; i++)
        {
            Engine.Step();
            Vector3 at = tricycle.TricyclePathAnimator.transform.position;
            // Every step must keep the rider's x between 0.5 and 1.5 times RoomDistance.
            Assert.InRange(at.x, GameScene.RoomDistance * 0.5f, GameScene.RoomDistance * 1.5f);
            nearest[0] = Mathf.Min(nearest[0], Vector3.Distance(at, At(10f, 0.8f)));
            nearest[1] = Mathf.Min(nearest[1], Vector3.Distance(at, At(12f, 0.8f)));
        }
        Assert.All(nearest, d => Assert.True(d < 0.1f));
        Assert.NotEqual(pedals, tricycle.TricyclePedals.transform.localRotation);

        Play.Drag(tricycle.GetComponent<CaptureCharacter>().TouchDetector.transform.position, At(8f, 2.5f));
        Play.Release();
        // After the son is lifted out, the path animator must not move during the next 0.5
        // seconds.
        Vector3 stopped = tricycle.TricyclePathAnimator.transform.position;
        Engine.Run(0.5f);
        Assert.Equal(stopped, tricycle.TricyclePathAnimator.transform.position);
    }

    [Fact]
    public void GuitarWornLetsGoOfHandItemsAndPlaysAChord()
    {
        Character father = Member("Father", CharacterType.Adult_Male, 8.5f);
        BedPlush plush = Scene(() => Bedroom.Plush(At(7f)));
        HandTo(father, plush);
        Guitar guitar = Scene(() => Bedroom.Guitar(At(11f)));
        // Wearing the guitar on the body receiver must drop the plush from the left hand and play
        // the chord clip.
        DropOn(guitar, father.BodyReceiver);
        Assert.True(father.isWearingGuitar);
        Assert.Null(father.LeftHandInteractable);
        Assert.Contains(SceneSound.instance.GuitarChord, AudioSource.played);
    }

    [Fact]
    public void ArrowBobsSideToSide()
    {
        Arrow arrow = Scene(() => Bedroom.Arrow(At(10f, 3f)));
        float min = float.MaxValue, max = float.MinValue;
        // The local x is sampled over 60 steps, and its spread must lie between 0.3 and 0.41.
        for (int i = 0; i < 60; i++) { Engine.Step(); min = Mathf.Min(min, arrow.transform.localPosition.x); max = Mathf.Max(max, arrow.transform.localPosition.x); }
        Assert.InRange(max - min, 0.3f, 0.41f);
    }
}

/*
 * Tests the garden's props. Each is built by a Garden factory at a spot measured from the garden's
 * centre through At, after the RoomTest constructor has moved the camera to Garden.Room. Taps and
 * drags go through Play, timed reactions through Engine.Run, and sounds are checked in
 * AudioSource.played. The orchard tests share NewOrchard and GrowCarrots. GrowCarrots drags the
 * shovel, the second seed bag and the watering can onto the orchard, four seconds apart, to reach
 * the grown state that the dispenser and handcart tests start from.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GardenTests : RoomTest
{
    public GardenTests() : base(Garden.Room) { }

    [Fact]
    public void BirdHouseTapPlaysAnAnimationAndTakesNoTapUntilDone()
    {
        BirdHouse_Pekaboo house = Scene(() => Garden.BirdHouse(At(0f, 2f)));
        // Finds the first seed from 0 to 99 for which Random.Range(0, 6) returns 0 right after
        // seeding, and seeds with it. The test relies on that first draw coming out 0. First
        // throws if no seed in the range matches.
        int seed = Enumerable.Range(0, 100).First(s => { Random.InitState(s); return Random.Range(0, 6) == 0; });
        Random.InitState(seed);
        Play.Tap(house.transform.position);
        Engine.Run(0.6f);
        Assert.Equal(Vector3.one, house.Bird.localScale);
        // A second tap comes after 0.6 s, when the bird shows at full scale. By 1.3 s later the
        // bird is gone, its song has played, and the leaves impact clip has played exactly twice.
        Play.Tap(house.transform.position);
        Engine.Run(1.3f);
        Assert.Equal(Vector3.zero, house.Bird.localScale);
        Assert.Contains(SceneSound.instance.BirdHouseBirdSinging, AudioSource.played);
        Assert.Equal(2, AudioSource.played.Count(c => c == SceneSound.instance.BirdHouseLeavesImpact));

        Play.Tap(house.transform.position);
        Engine.Run(3f);
        // The count covers every clip whose name starts with BirdHouse, the earlier taps' clips
        // included, so more than three must have played by 3 s after the third tap.
        Assert.True(AudioSource.played.Count(c => c.name.StartsWith("BirdHouse")) > 3);
    }

    [Fact]
    public void FountainWaterIsARoomSoundAndATapTurnsItOffAndOn()
    {
        Fountain_ToggleParticles fountain = Scene(() => Garden.Fountain(At(0f, 2f)));
        RoomController room = SceneController.instance.GetRoom(Garden.Room);
        // Single requires the garden to hold exactly one room audio source, the looping water.
        AudioSource water = room.RoomAudioSources.Single();
        Assert.True(water.isPlaying && water.loop);

        Play.Tap(fountain.transform.position);
        Assert.False(fountain.FountainParticles.activeSelf);
        // Turning the fountain off removes its source from the room's list and stops the water
        // clip.
        Assert.Empty(room.RoomAudioSources);
        Assert.False(water.isPlaying && water.clip == SceneSound.instance.FountainWater);

        Play.Tap(fountain.transform.position);
        Assert.True(fountain.FountainParticles.activeSelf);
        Assert.Single(room.RoomAudioSources);
        // After the fountain is back on, leaving the room fades the garden's source to volume 0
        // within 1.7 s and hides the garden's view.
        SceneController.instance.ChangeRoom(-1);
        Engine.Run(1.7f);
        Assert.Equal(0f, room.RoomAudioSources[0].volume);
        Assert.False(room.RoomView.gameObject.activeSelf);
    }

    [Fact]
    public void GateTapOpensBothGatesAndTheNextClosesThem()
    {
        FrontDoor_OpenClose gates = Scene(() => Garden.Gates(At(0f, 2f)));
        Play.Tap(gates.transform.position);
        Engine.Run(1f);
        // The two gates open mirrored, to 90 and 270 degrees about y, and a second tap brings both
        // back to 0.
        Assert.Equal(90f, gates.GateLeft.localEulerAngles.y, 1);
        Assert.Equal(270f, gates.GateRight.localEulerAngles.y, 1);
        Play.Tap(gates.transform.position);
        Engine.Run(1f);
        Assert.Equal(0f, gates.GateLeft.localEulerAngles.y, 1);
        Assert.Equal(0f, gates.GateRight.localEulerAngles.y, 1);
    }

    [Fact]
    public void LetterTakenOutLowersTheFlagAndALetterPutInRaisesIt()
    {
        Mailbox_LetterReceiver mailbox = Scene(() => Garden.Mailbox(At(1f, 1.5f)));
        Engine.Run(0.5f);
        // A drag that starts on the mailbox pulls out its letter and turns the flag to 270
        // degrees. Dropping the letter back below the mailbox returns the flag to 0, with the
        // lid-up clip.
        Play.Drag(mailbox.transform.position, At(-1f, 2.5f));
        Engine.Run(0.5f);
        Assert.Equal(270f, mailbox.Indicator.localEulerAngles.z, 1);
        Assert.Contains(SceneSound.instance.MailboxLidDown, AudioSource.played);

        Play.MoveTo(Play.Below(mailbox.transform.position));
        Play.Release();
        Engine.Run(0.5f);
        Assert.Equal(0f, mailbox.Indicator.localEulerAngles.z, 1);
        Assert.Contains(SceneSound.instance.MailboxLidUp, AudioSource.played);
    }

    [Fact]
    public void TreeTapShakesItWithABurstOfLeaves()
    {
        Tree_ReleaseLeaves tree = Scene(() => Garden.Tree(At(0f, 2f)));
        Play.Tap(tree.transform.position);
        // The burst, the squashed view and the tap clip are there at once, with no step after the
        // tap. The view is back to scale 1 after one second.
        Assert.True(tree.LeavesParticlesBurst.activeSelf);
        Assert.NotEqual(Vector3.one, tree.TreeView.localScale);
        Assert.Contains(SceneSound.instance.OnTapOnTree, AudioSource.played);
        Engine.Run(1f);
        Assert.Equal(Vector3.one, tree.TreeView.localScale);
    }

    Orchard NewOrchard()
    {
        // Placed 0.5 up and 2 back from the centre, then run half a second before the tools are
        // used.
        Orchard orchard = Scene(() => Garden.Orchard(At(0f, 0.5f, -2f)));
        Engine.Run(0.5f);
        return orchard;
    }

    /// <summary>Dig, sow carrots (the second bag) and water with the orchard's own tools: it grows carrots into its dispensers.</summary>
    static Orchard GrowCarrots(Orchard orchard, int fromStep = 0)
    {
        // Skip drops the steps already done: with fromStep 1 only the seed bag and the can are
        // used. Each tool is dragged from its view's parent, and four seconds pass after each
        // drop.
        foreach (Transform view in new[] { orchard.ShovelView, orchard.Bag2View, orchard.WateringCanView }.Skip(fromStep))
        {
            Play.DragAndDrop(view.parent.position, Play.Below(orchard.transform.position));
            Engine.Run(4f);
        }
        return orchard;
    }

    [Fact]
    public void OrchardIsDugSownAndWateredAndFillsTheDispensers()
    {
        Orchard orchard = NewOrchard();
        // No particles show before digging. Dust shows one second after the shovel drop and is
        // gone three seconds later.
        Assert.False(orchard.DustParticles.activeSelf || orchard.SeedsParticles.activeSelf || orchard.WaterParticles.activeSelf);
        Play.DragAndDrop(orchard.ShovelView.parent.position, Play.Below(orchard.transform.position));
        Engine.Run(1f);
        Assert.True(orchard.DustParticles.activeSelf);
        Engine.Run(3f);
        Assert.False(orchard.DustParticles.activeSelf);
        GrowCarrots(orchard, 1);
        Assert.True(orchard.CarrotGroup.gameObject.activeSelf);
        Assert.False(orchard.SoilGroup.gameObject.activeSelf);
        Assert.All(orchard.VeggieDispensers, d => Assert.True(d.CarrotView.activeSelf && d.TouchDetector.enabled));
        // Indexing 5 requires at least six dispensers. The sixth carrot's view must be at full
        // scale once grown.
        Assert.Equal(Vector3.one, orchard.VeggieDispensers[5].CarrotView.transform.localScale);
        Assert.Contains(SceneSound.instance.DusterBroom, AudioSource.played);
        Assert.Contains(SceneSound.instance.RunningWater, AudioSource.played);
    }

    [Fact]
    public void PullingAVeggieUpStretchesTheDispenserThenBringsTheVeggieOut()
    {
        Orchard orchard = GrowCarrots(NewOrchard());
        VeggieDispenser dispenser = orchard.VeggieDispensers[2];
        Vector3 start = dispenser.TouchDetector.transform.position;
        // Pulling 100 up from the dispenser's touch point stretches its content to between 1.3 and
        // 1.8 in y, before any carrot comes out.
        Play.Drag(start, Play.Above(start, 100f), 10);
        Assert.InRange(dispenser.DragAndDropFromVeggieDispenser.VeggieDispenserContent.localScale.y, 1.3f, 1.8f);

        // Going on to 300 takes the carrot out of the dispenser's cluster and hides its view and
        // detector. The carrot is being dragged directly under the garden room.
        Play.MoveTo(Play.Above(start, 300f), 10);
        Interactable carrot = dispenser.CarrotCluster.ClusterGroup.GetComponentsInChildren<Interactable>().FirstOrDefault();
        Interactable pulled = SceneController.instance.GetRoom(Garden.Room).GetComponentsInChildren<Interactable>().First(i => i.name == "CARROT" && i.DragAndDrop.IsDragging);
        Assert.Null(carrot);
        Assert.False(dispenser.CarrotView.activeSelf);
        Assert.False(dispenser.TouchDetector.gameObject.activeSelf);
        Assert.Same(SceneController.instance.GetRoom(Garden.Room).transform, pulled.transform.parent);
        Play.Release();
    }

    [Fact]
    public void VeggiesDroppedInTheHandcartAreHarvestedAndSixStartTheOrchardAgain()
    {
        Orchard orchard = GrowCarrots(NewOrchard());
        BackyardHandcart cart = Scene(() => Garden.Handcart(At(3f, 0.8f, -1f)));
        foreach (VeggieDispenser dispenser in orchard.VeggieDispensers)
        {
            Vector3 start = dispenser.TouchDetector.transform.position;
            Play.Drag(start, Play.Above(start, 300f), 10);
            // Each carrot is pulled out, carried below the cart and released, with half a second
            // between dispensers.
            Play.MoveTo(Play.Below(cart.transform.position));
            Play.Release();
            Engine.Run(0.5f);
        }
        Assert.Contains(SceneSound.instance.OnSmoke, AudioSource.played);
        // After the harvest, the smoke clip has played and every dispenser holds one carrot again.
        Assert.All(orchard.VeggieDispensers, d => Assert.Equal(1, d.CarrotCluster.ActualClusterMembers));
        Engine.Run(1.55f);
        // The shovel's height is checked 1.55 s later to lie between 0.05 and 0.31.
        Assert.InRange(orchard.ShovelView.localPosition.y, 0.05f, 0.31f);

        Engine.Run(1f);
        Play.DragAndDrop(orchard.ShovelView.parent.position, Play.Below(orchard.transform.position));
        // Digging again shows the soil and hides the carrots at once. After regrowing, every
        // dispenser's content is back to scale 1.
        Assert.True(orchard.SoilGroup.gameObject.activeSelf);
        Assert.False(orchard.CarrotGroup.gameObject.activeSelf);
        Engine.Run(4f);
        GrowCarrots(orchard, 1);
        Assert.All(orchard.VeggieDispensers, d => Assert.Equal(Vector3.one, d.DragAndDropFromVeggieDispenser.VeggieDispenserContent.localScale));
    }

    [Fact]
    public void WateringCanSplashesACharacterAndComesBack()
    {
        Character son = Scene(() => Props.Character("Son", CharacterType.Kid_Male, GameScene.Room(Garden.Room), At(0f)));
        WateringCan watering = Scene(() => Garden.WateringCan(At(2f)));
        Interactable can = watering.GetComponent<Interactable>();

        // Dropping the can over the boy's head splashes him. The can is busy with the splash shown
        // at 0.5 s, and neither holds one second later.
        Play.DragAndDrop(can.transform.position, Play.Below(son.HeadPivot.position));
        Engine.Run(0.5f);
        Assert.True(watering.WaterSplashParticles.activeSelf);
        Assert.Contains(SceneSound.instance.WaterSplash, AudioSource.played);
        Assert.True(can.GetBusy());
        Engine.Run(1f);
        Assert.False(can.GetBusy());
        Assert.False(watering.WaterSplashParticles.activeSelf);
    }
}

/*
 * Exercises the drag-and-drop framework on the stage that StageTest builds in the Playing state:
 * items, characters, wearables, seats, clusters, storage, doors, disposal, room changes, music and
 * character animation. Each test builds its own props inside Scene, which wraps the Props and
 * SceneBuilder calls in Engine.Build and then steps one frame, so the props have started before
 * the test touches them. Input goes through Play, and time moves only through Engine.Run or
 * Engine.Step. That lets assertions placed between Drag and Release see an item mid-gesture, while
 * assertions after a Run see the result of timed animations. Sounds are checked by looking for
 * their clips in AudioSource.played.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class FrameworkTests : StageTest
{
    /// <summary>
    /// Builds an interactable at (x, y, 0) in the current room and adds every component type in
    /// parts inside the same Scene call, so the added parts start together with the item when Scene
    /// steps.
    /// </summary>
    static Interactable Item(float x, float y = 1f, string name = "Cup", params System.Type[] parts)
    {
        return Scene(() =>
        {
            Interactable item = Props.Interactable(name, GameScene.Room(), new Vector3(x, y, 0f));
            foreach (System.Type part in parts) item.gameObject.AddComponent(part);
            return item;
        });
    }

    /// <summary>
    /// Most tests that carry an item to him put him at 8.5 and the item at 10.5, which keeps the
    /// two apart at the start.
    /// </summary>
    static Character Father(float x = 9.5f)
    {
        return Scene(() => Props.Character("Father", CharacterType.Adult_Male, GameScene.Room(), new Vector3(x, 1f, 0f)));
    }

    [Fact]
    public void DraggedItemFollowsThePointerPlaysItsClipsAndFallsWhenReleased()
    {
        Interactable cup = Item(9.5f);
        // Runs one second before the drag, so the drag starts from wherever the new cup has come
        // to rest.
        Engine.Run(1f);
        Vector3 target = new Vector3(11f, 2.5f, 0f);

        // Drag leaves the pointer pressed at the target, and Release ends the gesture later, so
        // the asserts in between see the cup while it is still being dragged.
        Play.Drag(cup.transform.position, target);
        Engine.Run(0.5f);

        Assert.True(cup.DragAndDrop.IsDragging);
        // Only the horizontal screen position is compared, with 40 pixels of slack either way. The
        // helpers' use of Play.Below shows that the dragged item does not show directly under the
        // finger vertically.
        Assert.InRange(Play.Screen(cup.transform.position).x, Play.Screen(target).x - 40f, Play.Screen(target).x + 40f);
        Assert.Contains(SceneSound.instance.OnDrag, AudioSource.played);

        // The drag held the cup near y 2.5. It must end more than 0.5 lower two seconds after
        // release, which shows it fell once it was let go.
        float heightAtRelease = cup.transform.position.y;
        Play.Release();
        Engine.Run(2f);
        Assert.Contains(SceneSound.instance.OnDrop, AudioSource.played);
        Assert.True(cup.transform.position.y < heightAtRelease - 0.5f);
    }

    [Fact]
    public void ItemHeldOverAHeadSurprisesTheCharacterUntilItLeaves()
    {
        Character father = Father(8.5f);
        Interactable toy = Item(10.5f, 1f, "Toy", typeof(SetSurpriseEyes));

        // Dragging to just below the head pivot puts the toy where it shows over the head, the
        // same rule that DropOn uses. The pointer stays down, so the surprise can be checked while
        // the toy is still held.
        Play.Drag(toy.transform.position, Play.Below(father.HeadPivot.position), 30);
        Engine.Run(0.5f);
        Assert.True(father.characterAnimation.EyesSurprise.activeSelf);

        Play.MoveTo(new Vector3(11f, 2.5f, 0f));
        // No Engine step follows MoveTo and Release, so the eyes must switch back from surprised
        // to normal within those calls themselves.
        Play.Release();
        Assert.False(father.characterAnimation.EyesSurprise.activeSelf);
        Assert.True(father.characterAnimation.EyesNormal.activeSelf);
    }

    [Fact]
    public void ItemNotTakenJumpsBackToWhereItStarted()
    {
        Interactable cup = Item(9.5f);
        // The flag is set after Scene has stepped, and the start position is read afterwards, so
        // the expected return point is the one the drag logic itself reports.
        cup.DragAndDrop.BackToStartingPositionWhenReleased = true;
        Vector3 start = cup.DragAndDrop.GetInitialPosition();

        // The target holds nothing that takes the cup. The cup must come back to within 0.05 of
        // its start and must not stay busy.
        Play.DragAndDrop(cup.transform.position, new Vector3(11f, 2.5f, 0f));
        Engine.Run(1f);

        Assert.True(Vector3.Distance(start, cup.transform.position) < 0.05f);
        Assert.False(cup.GetBusy());
    }

    [Fact]
    public void DraggedCharacterSpeaksAndTurnsItsReceiversOffUntilDropped()
    {
        Character father = Father();

        Play.Drag(father.transform.position, new Vector3(10.5f, 2f, 0f));
        // The pickup clip plays as soon as the drag starts. While he is carried his own head
        // receiver is off, and Release alone, with no step, turns it back on.
        Assert.Contains(SceneSound.instance.FatherPickup, AudioSource.played);
        Assert.False(father.HeadReceiver.enabled);

        Play.Release();
        Assert.True(father.HeadReceiver.enabled);
    }

    [Fact]
    public void WornHatSitsOnTheHeadAndComesOffWithTheDrag()
    {
        Character father = Father(8.5f);
        Interactable hat = Item(10.5f, 1f, "Hat", typeof(InteractableWearable));
        InteractableWearable wearable = hat.GetComponent<InteractableWearable>();
        // The wearable is marked as a head item after the scene has started, before the drop that
        // puts it on.
        wearable.IsWearableOnHead = true;

        Play.DragAndDrop(hat.transform.position, Play.Below(father.HeadPivot.position));
        Assert.Same(wearable, father.HeadInteractable);
        // The hat's new parent is compared by name with the head pivot.
        Assert.Equal(father.HeadPivot.name, hat.transform.parent.name);

        // The drag starts on the head's touch detector, not on the hat. Pulling from the head must
        // clear HeadInteractable, start dragging the hat and move it back under the room.
        Play.Drag(father.HeadTouchDetector.transform.position, new Vector3(11f, 2.5f, 0f));
        Engine.Run(0.5f);
        Assert.Null(father.HeadInteractable);
        Assert.True(hat.DragAndDrop.IsDragging);
        Assert.Same(GameScene.Room(), hat.transform.parent);
    }

    [Fact]
    public void SeatCapturesACharacterInItsPoseAndReleasesItIntoTheRoomOnDrag()
    {
        CaptureCharacter sofa = Scene(() => Props.Seat("Sofa", GameScene.Room(), new Vector3(11f, 1f, 0f)));
        Character father = Father(8.5f);

        // Dropping the character over the seat captures him: he is reparented to the seat's anchor
        // and his view's Animator switches to the sitting state.
        Play.DragAndDrop(father.transform.position, Play.Below(sofa.transform.position));
        Assert.True(sofa.IsSomeoneCaptured);
        Assert.Same(sofa.ParentAnchorWhenCaptured, father.transform.parent);
        Assert.Equal("Adult Idle Sit", father.GetComponent<Interactable>().View.GetComponent<Animator>().currentState);

        // Dragging from the seat's own touch detector frees the seated character. He goes back
        // under the current room's transform and is already being dragged.
        Play.Drag(sofa.TouchDetector.transform.position, new Vector3(9f, 2.5f, 0f));
        Engine.Run(0.5f);
        Assert.False(sofa.IsSomeoneCaptured);
        Assert.Same(SceneController.instance.GetActualRoom().transform, father.transform.parent);
        Assert.True(father.GetComponent<Interactable>().DragAndDrop.IsDragging);
    }

    [Fact]
    public void ClusterMemberIsPulledOutByDragAndPutBackOnDrop()
    {
        ReceiverCluster box = Scene(() =>
        {
            // A receiving box with room for three members. Its two apples are placed under
            // ClusterGroup, each linked back to the box, and a separate touch collider carries the
            // DragAndDropFromCluster that pulls members out.
            ReceiverCluster cluster = Props.Receiver<ReceiverCluster>("Box", GameScene.Room(), new Vector3(11f, 1f, 0f), new Vector3(1.2f, 1.2f, 1.2f));
            cluster.ClusterGroup = SceneBuilder.Obj("Group", cluster.transform).transform;
            cluster.MaxClusterMembers = 3;
            for (int i = 0; i < 2; i++)
            {
                Interactable apple = Props.Interactable("Apple", cluster.ClusterGroup, new Vector3(11f, 1f, 0f));
                apple.gameObject.AddComponent<InteractableCluster>().ParentCluster = cluster;
            }
            BoxCollider2D touch = SceneBuilder.Add<BoxCollider2D>("Touch", cluster.transform, 0f, 0f, -0.7f);
            touch.gameObject.AddComponent<DragAndDropFromCluster>().Cluster = cluster;
            return cluster;
        });
        Engine.Run(0.5f);
        // After half a second the box counts exactly the two apples placed in its group.
        Assert.Equal(2, box.ActualClusterMembers);

        Play.Drag(box.transform.position, new Vector3(9f, 2.5f, 0f));
        Engine.Run(0.5f);
        Transform room = SceneController.instance.GetActualRoom().transform;
        // Finds the pulled apple as the first interactable whose parent is the room itself. Apples
        // still in the box sit under ClusterGroup, so they do not match.
        Interactable pulled = room.GetComponentsInChildren<Interactable>().First(i => i.transform.parent == room);
        Assert.Equal(1, box.ActualClusterMembers);
        Assert.True(pulled.DragAndDrop.IsDragging);

        // Dropping the pulled apple back over the box must return the count to 2 and put the apple
        // under ClusterGroup again.
        Play.MoveTo(Play.Below(box.transform.position));
        Play.Release();
        Engine.Run(0.5f);
        Assert.Equal(2, box.ActualClusterMembers);
        Assert.Same(box.ClusterGroup, pulled.transform.parent);

        // With every member set to go back to its start, a drag that ends over empty space must
        // still leave 2 members. The pulled apple returns to the cluster rather than staying in
        // the room.
        foreach (Interactable apple in box.ClusterGroup.GetComponentsInChildren<Interactable>()) apple.DragAndDrop.BackToStartingPositionWhenReleased = true;
        Play.DragAndDrop(box.transform.position, new Vector3(9f, 2.5f, 0f));
        Engine.Run(0.5f);
        Assert.Equal(2, box.ActualClusterMembers);
    }

    [Fact]
    public void RoomChangeMovesTheCameraPausesAndResumesPlay()
    {
        int before = SceneController.instance.GetActualRoomNumber();
        SceneController.instance.ChangeRoom(1);
        // The state turns to Paused at once, before any step, and is back to Playing after the 1.2
        // s move.
        Assert.Equal(GameState.Paused, GameManager.instance.gameState);

        Engine.Run(1.2f);
        Assert.Equal(GameState.Playing, GameManager.instance.gameState);
        // The camera ends at room index times RoomDistance, checked to three decimals. For
        // example, starting from room 0 it ends at x = RoomDistance. Only the new room's view
        // stays active.
        Assert.Equal(GameScene.RoomDistance * (before + 1), Camera.main.transform.localPosition.x, 3);
        Assert.True(SceneController.instance.GetRoom(before + 1).RoomView.gameObject.activeSelf);
        Assert.False(SceneController.instance.GetRoom(before).RoomView.gameObject.activeSelf);
    }

    [Fact]
    public void FoodOverAHeadOpensTheMouthIsEatenAndRespawnsTouchable()
    {
        Character father = Father(8.5f);
        Interactable apple = Item(10.5f, 1f, "Apple", typeof(InteractableEdible), typeof(InteractableDisposable));
        Vector3 start = apple.transform.position;

        Play.Drag(apple.transform.position, Play.Below(father.HeadPivot.position));
        // The mouth opens and the open-mouth clip plays while the apple is only held over the
        // head, before any release.
        Assert.True(father.characterAnimation.Mouth.activeSelf);
        Assert.Contains(SceneSound.instance.FatherOpenMouth, AudioSource.played);

        Play.Release();
        Assert.Contains(SceneSound.instance.CharacterEating, AudioSource.played);
        Engine.Run(2f);
        // Two seconds after being eaten, the apple is back within 0.5 of its start, with its view
        // at full scale, and it can be dragged again.
        Assert.True(Vector3.Distance(start, apple.transform.position) < 0.5f);
        Assert.Equal(Vector3.one, apple.View.transform.localScale);

        Play.Drag(apple.transform.position, new Vector3(10f, 2.5f, 0f));
        Assert.True(apple.DragAndDrop.IsDragging);
    }

    [Fact]
    public void GlassOverAHeadIsDrunkFromAfterARefill()
    {
        Character father = Father(8.5f);
        Interactable glass = Scene(() =>
        {
            Interactable item = Props.Interactable("Glass", GameScene.Room(), new Vector3(10.5f, 1f, 0f));
            InteractableDrinkable drinkable = item.gameObject.AddComponent<InteractableDrinkable>();
            drinkable.contentGroup = SceneBuilder.Obj("Content", item.View.transform).transform;
            drinkable.waterContent = SceneBuilder.Obj("Water", drinkable.contentGroup);
            return item;
        });
        InteractableDrinkable drink = glass.GetComponent<InteractableDrinkable>();
        // Refill must report success for water. The glass then runs 0.6 s before it is carried to
        // the head.
        Assert.True(drink.Refill(DrinkTypes.WATER));
        Engine.Run(0.6f);

        Play.Drag(glass.transform.position, Play.Below(father.HeadPivot.position));
        Assert.True(father.characterAnimation.Mouth.activeSelf);
        Assert.Contains(SceneSound.instance.CharacterDrinking, AudioSource.played);
        // The content level is checked only to lie between 0.1 and 0.9: drinking has lowered it,
        // and no end point is asserted.
        Assert.InRange(drink.contentGroup.localScale.y, 0.1f, 0.9f);
    }

    [Fact]
    public void DisposedItemRunsEveryDisposeEvent()
    {
        Interactable bottle = Item(10f, 1f, "Bottle", typeof(InteractableDisposable), typeof(HideOnDispose));
        // Respawn is turned off, so after Dispose the bottle must stay hidden, busy and kinematic
        // instead of coming back.
        bottle.InteractableDisposable.RespawnAfterDispose = false;

        bottle.InteractableDisposable.Dispose();

        Assert.False(bottle.gameObject.activeSelf);
        Assert.True(bottle.GetBusy());
        Assert.True(bottle.Rigidbody.isKinematic);
    }

    [Fact]
    public void ShelfStoresByDropAndKeepsItemsBehindAClosedDoor()
    {
        Door door = null;
        Interactable jar = null;
        ReceiverStorable shelf = Scene(() =>
        {
            ReceiverStorable storage = Props.Receiver<ReceiverStorable>("Shelf", GameScene.Room(), new Vector3(11f, 1.5f, 0f), new Vector3(1.5f, 1f, 1f));
            storage.DestinationsSmall = new Transform[0];
            // The shelf has one medium slot and no small or big slots, so a stored jar can only go
            // to DestinationsMedium[0].
            storage.DestinationsMedium = new[] { SceneBuilder.Obj("Slot", storage.transform, 0f, 0f, 0.2f).transform };
            storage.DestinationsBig = new Transform[0];
            storage.InteractablesStoredOnStart = new InteractableStorable[0];
            door = SceneBuilder.Add<BoxCollider2D>("DoorTouch", storage.transform, 0f, 0f, -1f).gameObject.AddComponent<Door>();
            door.DoorTransform = SceneBuilder.Obj("Door", storage.transform).transform;
            // Open and closed collider settings are given the same values, so the door's tap
            // target is the same in both states.
            door.ColliderScaleOpen = door.ColliderScaleClosed = new Vector3(0.3f, 0.3f, 1f);
            door.ColliderPositionOpen = door.ColliderPositionClosed = new Vector3(-1f, 0f, -1f);
            door.DetectorsActivatedWhenOpened = new GameObject[0];
            storage.OwnerDoor = door;
            jar = Props.Interactable("Jar", GameScene.Room(), new Vector3(9f, 1f, 0f));
            jar.gameObject.AddComponent<InteractableStorable>();
            return storage;
        });

        // The jar is dropped over the shelf and must end stored, within 0.01 of the single slot.
        Play.DragAndDrop(jar.transform.position, Play.Below(shelf.transform.position));
        Engine.Run(0.3f);
        Assert.True(jar.InteractableStorable.IsStored);
        Assert.True(Vector3.Distance(shelf.DestinationsMedium[0].position, jar.transform.position) < 0.01f);

        // With the door closed, a drag on the stored jar does not start: the jar stays stored and
        // is not dragging. Release ends that gesture before the door is tapped.
        Play.Drag(jar.transform.position, new Vector3(9f, 2f, 0f));
        Assert.True(jar.InteractableStorable.IsStored);
        Assert.False(jar.DragAndDrop.IsDragging);
        Play.Release();

        Play.Tap(door.transform.position);
        Assert.True(door.GetIfDoorOpen());
        // Once the door is open, the same drag takes the jar out of storage and starts dragging
        // it.
        Play.Drag(jar.transform.position, new Vector3(9f, 2f, 0f));
        Assert.False(jar.InteractableStorable.IsStored);
        Assert.True(jar.DragAndDrop.IsDragging);
    }

    [Fact]
    public void DoorTapTogglesItRotatesItAndSwitchesItsDetectors()
    {
        GameObject shelfDetector = null;
        Door door = Scene(() =>
        {
            Door d = SceneBuilder.Add<BoxCollider2D>("DoorTouch", GameScene.Room(), 0.5f, 1.5f, -0.5f).gameObject.AddComponent<Door>();
            d.DoorTransform = SceneBuilder.Obj("Door", GameScene.Room()).transform;
            d.ColliderScaleOpen = d.ColliderScaleClosed = Vector3.one;
            d.ColliderPositionOpen = d.ColliderPositionClosed = d.transform.localPosition;
            shelfDetector = SceneBuilder.Obj("ShelfDetector", GameScene.Room());
            d.DetectorsActivatedWhenOpened = new[] { shelfDetector };
            return d;
        });
        // The detector listed for the open state is inactive right after the scene starts, while
        // the door is closed.
        Assert.False(shelfDetector.activeSelf);

        Play.Tap(door.transform.position);
        Engine.Run(0.6f);
        Assert.True(door.GetIfDoorOpen());
        Assert.True(shelfDetector.activeSelf);
        // After a tap and 0.6 s, the door stands at 90 degrees about y, with its detector active
        // and the open-door clip played. A second tap and 0.4 s bring it back to 0 and switch the
        // detector off. Angles are checked to one decimal.
        Assert.Equal(90f, door.DoorTransform.localEulerAngles.y, 1);
        Assert.Contains(SceneSound.instance.OpenDoor, AudioSource.played);

        Play.Tap(door.transform.position);
        Engine.Run(0.4f);
        Assert.False(shelfDetector.activeSelf);
        Assert.Equal(0f, door.DoorTransform.localEulerAngles.y, 1);
    }

    [Fact]
    public void SurpriseAndWearingPlayTheirStatesKeepTheCharacterBusyThenIdle()
    {
        Character father = Father();
        Animator animator = father.GetComponent<Interactable>().View.GetComponent<Animator>();
        Assert.True(father.characterAnimation.EyesNormal.activeSelf);

        father.characterAnimation.ShowAnimation(CharacterAnimation.SURPRISE);
        Engine.Run(0.6f);
        // Surprise shows its Animator state and surprised eyes and keeps the character busy, 0.6 s
        // after the request.
        Assert.Equal("Adult Surprise", animator.currentState);
        Assert.True(father.characterAnimation.EyesSurprise.activeSelf);
        Assert.True(father.GetComponent<Interactable>().GetBusy());

        Engine.Run(1.1f);  // the surprise lasts its own second, not the idle's two
        Assert.Equal("Adult Idle", animator.currentState);
        Assert.True(father.characterAnimation.EyesNormal.activeSelf);
        Assert.False(father.GetComponent<Interactable>().GetBusy());

        // Wearing is checked the same way: its state shows at 0.6 s and idle returns 1.3 s later,
        // 1.9 s in all, with the character no longer busy.
        father.characterAnimation.ShowAnimation(CharacterAnimation.DRESS);
        Engine.Run(0.6f);
        Assert.Equal("Adult Wearing", animator.currentState);
        Engine.Run(1.3f);
        Assert.Equal("Adult Idle", animator.currentState);
        Assert.False(father.GetComponent<Interactable>().GetBusy());

        float smallest = 1f;
        // Tracks the smallest y scale of the normal eyes over 300 single steps. A minimum under
        // 0.5 shows they blinked at least once in that span.
        for (int i = 0; i < 300; i++) { Engine.Step(); smallest = Mathf.Min(smallest, father.characterAnimation.EyesNormal.transform.localScale.y); }
        Assert.True(smallest < 0.5f);
    }

    [Fact]
    public void MusicCyclesItsThreeClipsAndChangesOnRequest()
    {
        Engine.Step();
        AudioClip[] musics = SceneController.instance.Musics;
        // Last with a filter finds the most recently played music clip among all played clips,
        // ignoring sound effects. After the first step that clip must be the first music.
        Assert.Equal(musics[0], AudioSource.played.Last(c => musics.Contains(c)));

        // Running just past the first clip's length must move the music on to the second clip.
        Engine.Run(musics[0].length + 0.1f);
        Assert.Equal(musics[1], AudioSource.played.Last(c => musics.Contains(c)));

        // ChangeMusic(0) must bring back the first clip within 0.6 s.
        SceneController.instance.ChangeMusic(0);
        Engine.Run(0.6f);
        Assert.Equal(musics[0], AudioSource.played.Last(c => musics.Contains(c)));
    }

    [Fact]
    public void DragHelpersChangeTheViewHideTheirReceiverAndAvoidOverlaps()
    {
        GameObject plateReceiver = null;
        Interactable plate = Scene(() =>
        {
            Interactable item = Props.Interactable("Plate", GameScene.Room(), new Vector3(10f, 1f, 0f));
            ChangeTransformOnDrag change = item.gameObject.AddComponent<ChangeTransformOnDrag>();
            // The plate grows to 1.2 while dragged. Its child receiver object is hidden during the
            // drag and shows again once it is dropped.
            change.ScaleOnStartDrag = Vector3.one * 1.2f;
            plateReceiver = SceneBuilder.Obj("PlateReceiver", item.transform);
            item.gameObject.AddComponent<InteractableReceiver>().Receiver = plateReceiver;
            return item;
        });
        // The cup is placed at the plate's x, so after half a second their between-interactables
        // triggers overlap.
        Interactable cup = Item(10f, 1f);
        Engine.Run(0.5f);
        Assert.True(cup.BetweenInteractablesTrigger.IsTouchingOtherInteractableTrigger);

        Play.Drag(plate.transform.position, new Vector3(11f, 2.5f, 0f));
        Assert.Equal(1.2f, plate.View.transform.localScale.x, 2);
        Assert.False(plateReceiver.activeSelf);

        Play.Release();
        Engine.Run(0.3f);
        // 0.3 s after release the plate's view is back to scale 1, checked to two decimals.
        Assert.Equal(1f, plate.View.transform.localScale.x, 2);
        Assert.True(plateReceiver.activeSelf);

        Interactable balloon = Item(11f, 2.5f, "Balloon", typeof(UseGravityOnCollision));
        Engine.Run(1f);
        // The balloon floats: one second after being built it is still at y 2.5 with its surface
        // collider off. A drag and drop turns the collider on, and within 1.5 s it falls below y
        // 1.
        Assert.Equal(2.5f, balloon.transform.position.y, 2);
        Assert.False(balloon.SurfaceCollider.enabled);
        Play.DragAndDrop(balloon.transform.position, new Vector3(12f, 2.5f, 0f));
        Assert.True(balloon.SurfaceCollider.enabled);
        Engine.Run(1.5f);
        Assert.True(balloon.transform.position.y < 1f);
    }
}

/*
 * Builds the furniture, toys and doors of the bedroom, nursery and living room from SceneBuilder,
 * Props and the Kitchen and Garden helpers. Every piece goes into the interactables group of the
 * room its position falls in, found through GameScene.Room(position), so callers pick the room by
 * x alone. Item, Tappable and Handheld make the basic pieces. The other methods add a seat,
 * cluster or door, set the fields that link its parts, and return the script a caller works with.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static SceneBuilder;

/// <summary>The bedroom, nursery and living room's objects as their scenes hold them.</summary>
public static class Bedroom
{
    /// <summary>
    /// Unlike Bathroom.Tappable, this one calls Wire itself before returning, so callers set any
    /// fields after wiring.
    /// </summary>
    static T Tappable<T>(string name, Vector3 position) where T : Component
    {
        T part = Add<T>(name, GameScene.Room(position));
        part.transform.position = position;
        part.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        return Wire(part);
    }

    public static Interactable Item(string name, Vector3 position, InteractableType type, params Type[] parts)
    {
        // The room follows from position: At(4, -3) gives x = 35, and 35 / 9.5 ≈ 3.68 rounds to
        // room 4.
        Interactable item = Props.Interactable(name, GameScene.Room(position), position);
        item.InteractableType = type;
        foreach (Type part in parts) item.gameObject.AddComponent(part);
        return item;
    }

    /// <summary>A plush: a toy a character holds in a hand and beds keep beside their occupant.</summary>
    public static BedPlush Plush(Vector3 position)
    {
        Interactable plush = Item("Plush", position, InteractableType.PLUSH, typeof(InteractableWearable), typeof(BedPlush));
        // The baby may catch this plush.
        plush.GetComponent<InteractableWearable>().babyCanCatchIt = true;
        return plush.GetComponent<BedPlush>();
    }

    /// <summary>The cradle: a seat with its view, decorations, sleeping ZZZ and a blanket the finger pulls.</summary>
    public static Cradle Cradle(Vector3 position)
    {
        CaptureCharacter seat = Props.Seat("Cradle", GameScene.Room(position), position);
        Cradle cradle = seat.gameObject.AddComponent<Cradle>();
        cradle.cradleView = Obj("CradleView", seat.transform).transform;
        // The decorations group sits 0.9 up and 0.4 lower in z under the cradle view. Its 0.6 by
        // 0.4 tap area calls OnBedDecorationTap, and the cradle keeps the group's transform.
        cradle.cradleDecorationsGroup = OnTap(Obj("Decorations", cradle.cradleView, 0f, 0.9f, -0.4f), new Vector2(0.6f, 0.4f), cradle.OnBedDecorationTap).transform;
        // Adds three decoration children under that group.
        Many("Decoration", cradle.cradleDecorationsGroup, 3);
        cradle.sleepingZZZ = Obj("ZZZ", seat.transform);
        cradle.bedSpread = Obj("BedSpread", cradle.cradleView).transform;
        // The cradle's rejection uses direction Vector3.back, multiplier one and force 50. KidsBed
        // sets no multiplier.
        cradle.rejectionDirection = Vector3.back;
        cradle.rejectionMultiplier = Vector3.one;
        cradle.rejectionForce = 50f;
        // The cradle's blanket detector is linked back to it.
        Blanket<CradleTouchDetector>(seat).cradle = cradle;
        return cradle;
    }

    /// <summary>The blanket's touch area at the foot of a bed, with the detector that pulls it.</summary>
    static T Blanket<T>(CaptureCharacter seat) where T : Component
    {
        // Placed at the seat's foot, 0.4 below and 0.8 lower in z than its centre, 1 wide and 0.4
        // tall. T is added on that collider's object and returned so the caller can link it.
        BoxCollider2D blanket = Add<BoxCollider2D>("BlanketTouch", seat.transform, 0f, -0.4f, -0.8f);
        blanket.size = new Vector2(1f, 0.4f);
        return blanket.gameObject.AddComponent<T>();
    }

    public static KidsBed KidsBed(Vector3 position, bool allowPlush)
    {
        CaptureCharacter seat = Props.Seat("KidsBed", GameScene.Room(position), position);
        // Wire runs before allowPlush and the rejection values are set.
        KidsBed bed = Wire(seat.gameObject.AddComponent<KidsBed>());
        bed.allowPlush = allowPlush;
        // Direction is Vector3.one, unlike the cradle's Vector3.back, and the multiplier is left
        // unset.
        bed.rejectionDirection = Vector3.one;
        bed.rejectionForce = 50f;
        Blanket<KidsBedTouchDetector>(seat).bed = bed;
        return bed;
    }

    public static RockinChair RockingChair(Vector3 position)
    {
        CaptureCharacter seat = Props.Seat("RockingChair", GameScene.Room(position), position);
        return Wire(seat.gameObject.AddComponent<RockinChair>());
    }

    /// <summary>A toy that plays once it comes to rest: a storable item with its script.</summary>
    public static T Toy<T>(string name, Vector3 position) where T : Component
    {
        // Every toy is a storable interactable with its script T added beside it.
        Interactable toy = Item(name, position, InteractableType.GENERIC, typeof(InteractableStorable), typeof(T));
        T script = toy.GetComponent<T>();
        // Only a Rocket gets an Animator, added to the toy's view with a "RocketLaunch" state.
        // Other toys skip this.
        if (script is Rocket rocket)
        {
            rocket.Animator = toy.View.AddComponent<Animator>();
            rocket.Animator.AddState("RocketLaunch", 4f);
        }
        // Wire runs last, after any rocket animator exists.
        return Wire(script);
    }

    /// <summary>
    /// Four tappables with nothing beyond Tappable's collider and Wire.
    /// </summary>
    public static Laptop_OpenScreen Laptop(Vector3 position) { return Tappable<Laptop_OpenScreen>("Laptop", position); }
    public static BedroomAlarm_Animate Alarm(Vector3 position) { return Tappable<BedroomAlarm_Animate>("BedroomAlarm", position); }
    public static Plant_Animate Plant(Vector3 position) { return Tappable<Plant_Animate>("Plant", position); }
    public static Radio Radio(Vector3 position) { return Tappable<Radio>("Radio", position); }

    public static AlarmClock AlarmClock(Vector3 position)
    {
        AlarmClock clock = Tappable<AlarmClock>("AlarmClock", position);
        // Adds an "Alarm Clock" state to the animator the clock holds once Tappable and its Wire
        // have run.
        clock.Animator.AddState("Alarm Clock", 2f);
        return clock;
    }

    /// <summary>A door with the script that reacts to it, and a wall door opened through a tap detector.</summary>
    public static Door Door(string name, Vector3 position, params Type[] reactions)
    {
        // Built at the room group's origin, then moved to the world position.
        Door door = Kitchen.Door(name, GameScene.Room(position), Vector3.zero);
        door.transform.position = position;
        // The open and closed collider positions are both the door's new local position, so the
        // collider keeps one place in either state.
        door.ColliderPositionOpen = door.ColliderPositionClosed = door.transform.localPosition;
        // Each reaction type is added and passed to Wire with the names closetClothes and
        // wardrobeClothes, which Closet fills in afterwards.
        foreach (Type reaction in reactions) Wire((Component)door.gameObject.AddComponent(reaction), "closetClothes", "wardrobeClothes");
        return door;
    }

    /// <summary>A closet (ClosetDoor) or wardrobe (WardrobeDoors) whose clothes are touchable only while it is open.</summary>
    public static Door Closet<T>(string name, Vector3 position, params Clothes[] clothes) where T : Component
    {
        Door door = Door(name, position, typeof(T));
        // The clothes go only to a ClosetDoor or WardrobeDoors. With any other T, the else branch
        // looks for a WardrobeDoors that was never added.
        if (door.GetComponent<ClosetDoor>() != null) door.GetComponent<ClosetDoor>().closetClothes = clothes;
        else door.GetComponent<WardrobeDoors>().wardrobeClothes = clothes;
        return door;
    }

    /// <summary>A room's wall, that rolling things bounce off.</summary>
    public static BoxCollider Wall(Vector3 position)
    {
        BoxCollider wall = Add<BoxCollider>("Wall", GameScene.Room(position));
        wall.transform.position = position;
        // Thin along x (0.1) and 3 deep and tall, so it stands across the x axis as a side wall.
        wall.size = new Vector3(0.1f, 3f, 3f);
        return wall;
    }

    public static DoorTapDetector WallDoor(Vector3 position)
    {
        // The door stands one unit further in z than its tap detector, which is made at position
        // and given the door.
        Door door = Door("WallDoor", position + Vector3.forward);
        DoorTapDetector detector = Tappable<DoorTapDetector>("WallDoorDetector", position);
        detector.door = door;
        return detector;
    }

    /// <summary>The baby's diaper bag: a cluster holding one diaper that changes the baby's diaper.</summary>
    public static BabyDiapers Diapers(Vector3 position, Character baby)
    {
        // A one-slot cluster for the single diaper added below.
        ReceiverCluster bag = Garden.Cluster("DiaperBag", GameScene.Room(position), position, 1);
        DiaperCluster events = bag.gameObject.AddComponent<DiaperCluster>();
        events.baby = baby;
        // The drag area 0.7 lower in z passes drags to the bag's cluster.
        Add<BoxCollider2D>("Touch", bag.transform, 0f, 0f, -0.7f).gameObject.AddComponent<DragAndDropFromCluster>().Cluster = bag;
        Interactable diaper = Garden.Member("Diaper", bag, InteractableType.GENERIC, typeof(BabyDiapers));
        // diaperBag is the name given to Wire and is set next to the bag's transform. The cluster
        // events keep this same diaper, and it is returned.
        events.diaper = Wire(diaper.GetComponent<BabyDiapers>(), "diaperBag");
        events.diaper.diaperBag = bag.transform;
        events.diaper.outfitType = OutfitType.DIAPER2;
        return events.diaper;
    }

    public static Stars_MoveOffset Stars(Vector3 position)
    {
        // Not an interactable: it only gets a MeshRenderer and an offset step of 0.001 along x.
        Stars_MoveOffset stars = Add<Stars_MoveOffset>("Stars", GameScene.Room(position));
        stars.gameObject.AddComponent<MeshRenderer>();
        stars.offsetDelta = new Vector2(0.001f, 0f);
        return stars;
    }

    public static T Handheld<T>(string name, Vector3 position) where T : Component
    {
        // Same as Bathroom.Tool with type GENERIC, but placed in the room of position.
        return Wire(Item(name, position, InteractableType.GENERIC, typeof(T)).GetComponent<T>());
    }

    /// <summary>A skateboard: a rolling seat that bounces off the walls.</summary>
    public static Skate Skate(Vector3 position)
    {
        CaptureCharacter seat = Props.Seat("Skate", GameScene.Room(position), position);
        // The Rigidbody makes the seat a physics body. The board collider hangs 0.55 below it and
        // measures 1 by 0.1 by 0.6.
        seat.gameObject.AddComponent<Rigidbody>();
        Add<BoxCollider>("Board", seat.transform, 0f, -0.55f).size = new Vector3(1f, 0.1f, 0.6f);
        return seat.gameObject.AddComponent<Skate>();
    }

    /// <summary>A tricycle: a seat for kids that rides along its path (world points in its room) while someone is on it.</summary>
    public static Tricycle_RideCharacter Tricycle(Vector3 position, params Vector3[] path)
    {
        // The path animator is the parent, and the seat below rides as its child.
        Jacovone.PathMagicAnimator animator = Add<Jacovone.PathMagicAnimator>("Tricycle", GameScene.Room(position));
        animator.transform.position = position;
        // Waypoints are turned from world points into the room group's local space. In the scene
        // the path runs from At(3, 1, 0.8, 0) to At(3, 3, 0.8, 0), starting at the tricycle's own
        // position.
        animator.waypoints = Array.ConvertAll(path, GameScene.Room(position).InverseTransformPoint);
        animator.speed = 1f;
        CaptureCharacter seat = Props.Seat("Seat", animator.transform, position);
        // Only kids may sit here.
        seat.CharacterType = CharacterType.Any_Kid;
        Tricycle_RideCharacter ride = Wire(seat.gameObject.AddComponent<Tricycle_RideCharacter>(), "TricyclePathAnimator");
        ride.TricyclePathAnimator = animator;
        return ride;
    }

    /// <summary>The guitar: worn on the body, not in a hand.</summary>
    public static Guitar Guitar(Vector3 position)
    {
        Interactable guitar = Item("Guitar", position, InteractableType.GENERIC, typeof(InteractableWearable), typeof(Guitar));
        guitar.GetComponent<InteractableWearable>().IsWearableOnBody = true;
        guitar.GetComponent<InteractableWearable>().IsWearableOnHand = false;
        return guitar.GetComponent<Guitar>();
    }

    public static Arrow Arrow(Vector3 position)
    {
        Arrow arrow = Add<Arrow>("Arrow", GameScene.Room(position));
        arrow.transform.position = position;
        // An amplitude of 0.2 is its only setting.
        arrow.Amplitude = 0.2f;
        return arrow;
    }
}

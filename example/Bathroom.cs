/*
 * Builds the bathroom and laundry props from SceneBuilder and Props helpers. Item, Tool and
 * Tappable make the basic pieces, and the other methods combine them into fixtures, link the parts
 * by setting fields, and return the main component. Most pieces go into room 5's interactables
 * group through Group, whatever position they get; Laundry instead picks its room from its
 * position. Where a fixture passes field names to Wire, it assigns those fields only after that
 * call.
 */
using System;
using UnityEngine;
using static SceneBuilder;

/// <summary>The bathroom's and the laundry's objects as their scenes hold them.</summary>
public static class Bathroom
{
    public const int Room = 5;
    /// <summary>
    /// Looked up on every read, so it works only once the scene controller and its rooms exist.
    /// </summary>
    static Transform Group { get { return GameScene.Room(Room); } }

    /// <summary>
    /// Puts an interactable in room 5 at position and adds one component per type in parts, in
    /// order. With no parts, only the bare interactable is made. The position never selects the
    /// room.
    /// </summary>
    public static Interactable Item(string name, Vector3 position, InteractableType type, params Type[] parts)
    {
        Interactable item = Props.Interactable(name, Group, position);
        item.InteractableType = type;
        foreach (Type part in parts) item.gameObject.AddComponent(part);
        return item;
    }

    /// <summary>
    /// Adds T through Item and returns that component after Wire. The type defaults to GENERIC; in
    /// the scene only the mop passes another type (BATHROOM_MOP).
    /// </summary>
    public static T Tool<T>(string name, Vector3 position, InteractableType type = InteractableType.GENERIC) where T : Component
    {
        return Wire(Item(name, position, type, typeof(T)).GetComponent<T>());
    }

    public static T Tappable<T>(string name, Vector3 position) where T : Component
    {
        // A plain object in room 5 rather than an interactable. It gets a 0.8 by 0.8 BoxCollider2D
        // and no Wire; Soap, Plant and Sink call Wire themselves, after setting their own fields.
        T part = Add<T>(name, Group);
        part.transform.position = position;
        part.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        return part;
    }

    /// <summary>The shower with its washing machine, puddle, the clothes it leaves and the sponge detector.</summary>
    public static Shower Shower(Vector3 position)
    {
        // Room 5's controller, handed to the shower below.
        RoomController room = SceneController.instance.GetRoom(Room);
        CaptureCharacter seat = Props.Seat("Shower", Group, position);
        // The five names given to Wire are the fields assigned in the rest of this method.
        Shower shower = Wire(seat.gameObject.AddComponent<Shower>(), "Clothes", "WashingMachine", "BathroomPuddle", "touchDetectorShower", "roomController");
        shower.roomController = room;
        shower.touchDetectorShower = seat.TouchDetector;
        // The puddle stands 1.5 left, 0.4 down and 1 lower in z from the shower, with its own view
        // child.
        shower.BathroomPuddle = Props.Receiver<BathroomPuddle>("Puddle", Group, position + new Vector3(-1.5f, -0.4f, -1f), new Vector3(1.2f, 2f, 1.2f));
        shower.BathroomPuddle.PuddleView = Obj("PuddleView", shower.BathroomPuddle.transform).transform;
        // There are exactly two clothes. The washing machine below gets this same array object, so
        // both components see the same two BathroomClothes.
        shower.Clothes = new BathroomClothes[2];
        for (int i = 0; i < 2; i++)
        {
            // The clothes sit right of the shower at x offsets 1.5 and 2.3 (1.5 + i × 0.8), and 1
            // lower in z.
            Interactable cloth = Item("Cloth " + i, position + new Vector3(1.5f + i * 0.8f, 0f, -1f), InteractableType.WASHINGMACHINE_CLOTHES, typeof(BathroomClothes));
            cloth.TouchCollider.GetComponent<InteractableDragAndDrop>().BackToStartingPositionWhenReleased = true;
            BathroomClothes clothes = cloth.GetComponent<BathroomClothes>();
            clothes.View = cloth.View.transform;
            // The cast throws InvalidCastException if the interactable's touch collider is not a
            // BoxCollider2D.
            clothes.TouchDetector = (BoxCollider2D)cloth.TouchCollider;
            clothes.Particles = Obj("Particles", cloth.transform);
            shower.Clothes[i] = clothes;
        }
        WashingMachine machine = Props.Receiver<WashingMachine>("WashingMachine", Group, position + new Vector3(-3f, 0f, 0f), new Vector3(1.2f, 2f, 1.2f));
        Wire(machine, "Clothes");
        machine.Clothes = shower.Clothes;
        shower.WashingMachine = machine;
        // The sponge detector is parented to the seat, 0.8 above the shower's position; only its
        // shower reference is set.
        Props.Receiver<Shower_SpongeDetector>("SpongeDetector", seat.transform, position + Vector3.up * 0.8f, new Vector3(1f, 1f, 1f)).shower = shower;
        shower.ShowerCurtainView.localScale = new Vector3(0.2f, 1f, 1f);
        // Each tap area is sized through OnTap, and the returned object is then moved to a local
        // offset: the curtain's to (0.39, 0.88, -0.15), the tap's 1.5 up.
        OnTap(shower.showerCurtainTapDetector, new Vector2(0.25f, 0.6f), shower.OnShowerCurtainTap).transform.localPosition = new Vector3(0.39f, 0.88f, -0.15f);
        OnTap(shower.showerTapDetector, new Vector2(0.3f, 0.3f), shower.OnShowerTap).transform.localPosition = new Vector3(0f, 1.5f, -0.15f);
        return shower;
    }

    /// <summary>The soap: tapped, it squeezes out bubbles; its own collider is the touch detector it locks for 2 s.</summary>
    public static Soap Soap(Vector3 position)
    {
        Soap soap = Tappable<Soap>("Soap", position);
        // Its touch detector is the collider Tappable just added, and Wire runs only after this
        // field is set.
        soap.touchDetector = soap.GetComponent<BoxCollider2D>();
        return Wire(soap);
    }

    /// <summary>The bath brush, whose emitter's particles play while it scrubs a character.</summary>
    public static BathroomBrush BathBrush(Vector3 position)
    {
        BathroomBrush brush = Tool<BathroomBrush>("Brush", position);
        // playOnAwake is cleared, so the emitter does not start by itself when the scene loads.
        brush.BrushEmitter.AddComponent<ParticleSystem>().playOnAwake = false;
        return brush;
    }

    /// <summary>A styling tool (scissors, or the hair dryer or shaver with its sound): over a head it changes the style
    /// it is made for.</summary>
    public static ChangeStyle Styler(string name, Vector3 position, StyleType style, params Type[] sound)
    {
        // The sound types go in as Item parts, so they are added before ChangeStyle; the scissors
        // pass none.
        ChangeStyle styler = Item(name, position, InteractableType.GENERIC, sound).gameObject.AddComponent<ChangeStyle>();
        styler.styleType = style;
        return styler;
    }

    /// <summary>
    /// Tappable plus Wire, with no other fields set.
    /// </summary>
    public static Plant Plant(Vector3 position) { return Wire(Tappable<Plant>("Plant", position)); }

    /// <summary>The toilet: a seat whose lid opens while a character hovers and that flushes when left.</summary>
    public static Toilet Toilet(Vector3 position)
    {
        CaptureCharacter seat = Props.Seat("Toilet", Group, position);
        // Toilet and ToiletCaptureCharacter share the seat's object, and the latter gets a direct
        // reference to the former.
        Toilet toilet = seat.gameObject.AddComponent<Toilet>();
        seat.gameObject.AddComponent<ToiletCaptureCharacter>().Toilet = toilet;
        toilet.ToiletTop = Obj("ToiletTop", seat.transform).transform;
        // Uses the seat's own touch detector object rather than a new one.
        toilet.CaptureCharacterTouch = seat.TouchDetector.gameObject;
        return toilet;
    }

    /// <summary>The toilet paper dispenser: a cluster of five sheets and the receiver a new roll is put on.</summary>
    public static ToiletPaperDispenser ToiletPaper(Vector3 position)
    {
        // Five slots, matching the five sheets added below.
        ReceiverCluster cluster = Garden.Cluster("ToiletPaper", Group, position, 5);
        cluster.gameObject.layer = 0;
        ToiletPaperDispenser dispenser = cluster.gameObject.AddComponent<ToiletPaperDispenser>();
        dispenser.ToiletRollView = Obj("Roll", cluster.transform).transform;
        dispenser.ToiletPaperView = Obj("Paper", cluster.transform).transform;
        dispenser.ToiletPaperGroup = cluster.ClusterGroup;
        // The drag area sits 0.7 lower in z than the cluster and passes drags to the cluster
        // through DragAndDropFromCluster.
        dispenser.TouchDetector = Add<BoxCollider2D>("Touch", cluster.transform, 0f, 0f, -0.7f);
        dispenser.TouchDetector.gameObject.AddComponent<DragAndDropFromCluster>().Cluster = cluster;
        // Each sheet hides once it is collected.
        for (int i = 0; i < 5; i++) Garden.Member("Sheet", cluster, InteractableType.GENERIC).GetComponent<InteractableCluster>().HideAfterCollected = true;
        // The roll receiver is a child of the cluster at the dispenser's own position.
        Props.Receiver<ToiletPaperDispenserReceiver>("RollReceiver", cluster.transform, position, new Vector3(1f, 2f, 1f)).ToiletPaperDispenser = dispenser;
        return dispenser;
    }

    public static Bathroom_Tap Sink(Vector3 position)
    {
        // RoomController is the name given to Wire; the next line sets it to room 5's controller.
        Bathroom_Tap tap = Wire(Tappable<Bathroom_Tap>("SinkTap", position), "RoomController");
        tap.RoomController = SceneController.instance.GetRoom(Room);
        return tap;
    }

    /// <summary>The laundry basket and the clothes line, each a cluster, with clothes of each type in the basket.</summary>
    public static ClothesLine Laundry(Vector3 position)
    {
        // Unlike the other fixtures, the basket's room comes from position. At(0, -2, 1, 0) gives
        // x = -2, and -2 / 9.5 rounds to room 0.
        LaundryFlasket basket = Props.Receiver<LaundryFlasket>("Basket", GameScene.Room(position), position, new Vector3(1.2f, 2f, 1.2f));
        basket.ReceiverCluster = basket.gameObject.AddComponent<ReceiverCluster>();
        basket.ReceiverCluster.ClusterGroup = Obj("Group", basket.transform).transform;
        // The basket holds at most three members and hides them.
        basket.ReceiverCluster.MaxClusterMembers = 3;
        basket.ReceiverCluster.HideMembers = true;
        basket.FlasketContent = Obj("Content", basket.transform).transform;
        Add<BoxCollider2D>("Touch", basket.transform, 0f, 0f, -0.7f).gameObject.AddComponent<DragAndDropFromCluster>().Cluster = basket.ReceiverCluster;
        // Adds one basket member per LaundryClothesType value, named after that value and tagged
        // with it.
        foreach (LaundryClothesType type in Enum.GetValues(typeof(LaundryClothesType)))
            Garden.Member(type.ToString(), basket.ReceiverCluster, InteractableType.LAUNDRY_CLOTHES, typeof(LaundryClothes)).GetComponent<LaundryClothes>().Type = type;

        // The line stands 3 right of and 1.5 above the basket, with a wider 2.5 receiver.
        ClothesLine line = Props.Receiver<ClothesLine>("ClothesLine", GameScene.Room(position), position + new Vector3(3f, 1.5f, 0f), new Vector3(2.5f, 2f, 1.2f));
        line.ReceiverCluster = line.gameObject.AddComponent<ReceiverCluster>();
        line.ReceiverCluster.ClusterGroup = Obj("Group", line.transform).transform;
        line.ReceiverCluster.MaxClusterMembers = 3;
        // The line is given the basket's cluster, which links the two.
        line.FlasketCluster = basket.ReceiverCluster;
        // The three clothes views are spread along x at -0.8, 0 and 0.8 under the line.
        line.DressView = Obj("Dress", line.transform, -0.8f).transform;
        line.SocksView = Obj("Socks", line.transform).transform;
        line.TshirtView = Obj("Tshirt", line.transform, 0.8f).transform;
        Add<BoxCollider2D>("Touch", line.transform, 0f, 0f, -0.7f).gameObject.AddComponent<DragAndDropFromCluster>().Cluster = line.ReceiverCluster;
        return line;
    }
}

/*
 * Builds the garden's objects in room 6 of the game scene and links each to the components it
 * works with. Plain props get a 1 by 1 tap collider through Tappable, and loose items come from
 * Tool. Items pulled out of a holder come from Cluster plus Member, which parents each member
 * under the cluster's group. Orchard builds on all of these: it creates its own tools and keeps
 * their views, then sets up six veggie dispensers with one cluster per seed kind. Several builders
 * pass field names to Wire and then assign those same fields themselves.
 */
using System;
using UnityEngine;
using static SceneBuilder;

/// <summary>The garden's objects as its scene holds them: bird house, fountain, gates, mailbox, tree, orchard.</summary>
public static class Garden
{
    /// <summary>
    /// Index of the room every garden object is parented to; Fountain also looks up the room's
    /// controller by this number.
    /// </summary>
    public const int Room = 6;

    /// <summary>
    /// Puts the component named by T on a new object under the garden room, moves it to the world
    /// position and gives it a 1 by 1 BoxCollider2D as its tap area.
    /// </summary>
    static T Tappable<T>(string name, Vector3 position) where T : Component
    {
        T part = Add<T>(name, GameScene.Room(Room));
        part.transform.position = position;
        part.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
        return part;
    }

    public static BirdHouse_Pekaboo BirdHouse(Vector3 position) { return Wire(Tappable<BirdHouse_Pekaboo>("BirdHouse", position)); }

    public static Tree_ReleaseLeaves Tree(Vector3 position)
    {
        Tree_ReleaseLeaves tree = Wire(Tappable<Tree_ReleaseLeaves>("Tree", position));
        // LeavesParticlesBurst is read only after Wire has run on the tree; this method never
        // assigns it.
        Burst(tree.LeavesParticlesBurst);
        return tree;
    }

    public static FrontDoor_OpenClose Gates(Vector3 position) { return Wire(Tappable<FrontDoor_OpenClose>("FrontGate", position)); }

    public static Fountain_ToggleParticles Fountain(Vector3 position)
    {
        Fountain_ToggleParticles fountain = Wire(Tappable<Fountain_ToggleParticles>("Fountain", position), "roomController");
        // The controller is fetched by the fixed room number, whereas the kitchen builders look
        // rooms up from a position.
        fountain.roomController = SceneController.instance.GetRoom(Room);
        return fountain;
    }

    /// <summary>A cluster its items are pulled out of through a touch area.</summary>
    public static ReceiverCluster Cluster(string name, Transform parent, Vector3 position, int capacity)
    {
        ReceiverCluster cluster = Props.Receiver<ReceiverCluster>(name, parent, position, Vector3.one);
        // Members are parented under this Group child by Member, and MaxClusterMembers caps the
        // cluster: the mailbox passes 2, each dispenser cluster 1.
        cluster.ClusterGroup = Obj("Group", cluster.transform).transform;
        cluster.MaxClusterMembers = capacity;
        return cluster;
    }

    public static Interactable Member(string name, ReceiverCluster cluster, InteractableType type, params Type[] parts)
    {
        // The item is placed at the cluster's own position under its group and linked back through
        // InteractableCluster; InteractableDisposable is always added, and the extra types follow
        // in the order given.
        Interactable item = Props.Interactable(name, cluster.ClusterGroup, cluster.transform.position);
        item.InteractableType = type;
        item.gameObject.AddComponent<InteractableCluster>().ParentCluster = cluster;
        item.gameObject.AddComponent<InteractableDisposable>();
        foreach (Type part in parts) item.gameObject.AddComponent(part);
        return item;
    }

    public static Mailbox_LetterReceiver Mailbox(Vector3 position)
    {
        // The mailbox cluster gets capacity 2, though only one Letter member is created here.
        ReceiverCluster box = Cluster("Mailbox", GameScene.Room(Room), position, 2);
        Mailbox_LetterReceiver mailbox = box.gameObject.AddComponent<Mailbox_LetterReceiver>();
        mailbox.Indicator = Obj("Flag", box.transform).transform;
        // The touch area sits 0.7 in front of the box on z, and its DragAndDropFromCluster points
        // at the box, so members are taken out through it.
        Add<BoxCollider2D>("Touch", box.transform, 0f, 0f, -0.7f).gameObject.AddComponent<DragAndDropFromCluster>().Cluster = box;
        Member("Letter", box, InteractableType.LETTER);
        return mailbox;
    }

    /// <summary>
    /// Same as Kitchen.Item except that the parent is always room 6, never the room the position
    /// falls in.
    /// </summary>
    public static Interactable Tool(string name, Vector3 position, InteractableType type, params Type[] parts)
    {
        Interactable tool = Props.Interactable(name, GameScene.Room(Room), position);
        tool.InteractableType = type;
        foreach (Type part in parts) tool.gameObject.AddComponent(part);
        return tool;
    }

    /// <summary>The watering can: it waters the orchard and splashes a character it is dropped on.</summary>
    public static WateringCan WateringCan(Vector3 position)
    {
        return Wire(Tool("WateringCan", position, InteractableType.WATERING_CAN, typeof(InteractableWearable), typeof(WateringCan)).GetComponent<WateringCan>());
    }

    public static BackyardHandcart Handcart(Vector3 position)
    {
        return Props.Receiver<BackyardHandcart>("Handcart", GameScene.Room(Room), position, new Vector3(1.2f, 2f, 1.2f));
    }

    /// <summary>The orchard bed with its notices, soil, bulbs, plants, six veggie dispensers and its tools in front of
    /// it (the shovel, the four seed bags and the watering can), whose views it hops to hint the next step.</summary>
    public static Orchard Orchard(Vector3 position)
    {
        Transform room = GameScene.Room(Room);
        Orchard orchard = Props.Receiver<Orchard>("Orchard", room, position, new Vector3(3f, 2f, 3f));
        // Four notices, six soil patches and six bulbs are made as children; their fields are set
        // before Wire is called with those names.
        orchard.Notices = Array.ConvertAll(Many("Notice", orchard.transform, 4), g => g.transform);
        orchard.SoilGroup = Obj("Soil", orchard.transform).transform;
        Many("Soil", orchard.SoilGroup, 6);
        orchard.BulbGroup = Obj("Bulbs", orchard.transform).transform;
        Many("Bulb", orchard.BulbGroup, 6);
        // Tools stand 2 in front (z + 2) and 0.5 up: the shovel at x - 3.5, the watering can at x
        // - 2.5, the seed bags to the right.
        orchard.ShovelView = Tool("Shovel", position + new Vector3(-3.5f, 0.5f, 2f), InteractableType.SHOVEL).View.transform;
        orchard.WateringCanView = WateringCan(position + new Vector3(-2.5f, 0.5f, 2f)).GetComponent<Interactable>().View.transform;
        var bags = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            // Bag i goes to x + 1.5 + 0.8 i, so the four bags sit at 1.5, 2.3, 3.1 and 3.9, each
            // carrying SeedType i in its name and in BackyardSeeds.
            Interactable bag = Tool("Seeds " + (SeedType)i, position + new Vector3(1.5f + 0.8f * i, 0.5f, 2f), InteractableType.BACKYARD_SEEDS, typeof(BackyardSeeds));
            bag.GetComponent<BackyardSeeds>().ActualSeedType = (SeedType)i;
            bags[i] = bag.View.transform;
        }
        orchard.Bag1View = bags[0];
        orchard.Bag2View = bags[1];
        orchard.Bag3View = bags[2];
        orchard.Bag4View = bags[3];
        Wire(orchard, "Notices", "SoilGroup", "BulbGroup", "VeggieDispensers");
        // The dust, seeds and water particle objects start inactive; this method assigns none of
        // them, so each must already be set when this line runs.
        foreach (GameObject particles in new[] { orchard.DustParticles, orchard.SeedsParticles, orchard.WaterParticles }) particles.SetActive(false);
        orchard.VeggieDispensers = new VeggieDispenser[6];
        for (int i = 0; i < 6; i++)
        {
            VeggieDispenser dispenser = Add<VeggieDispenser>("Dispenser " + i, room);
            // Dispenser i sits at x + i - 2.5, giving -2.5 to 2.5 one unit apart, 1.2 up and 2.5
            // in front.
            dispenser.transform.position = position + new Vector3(i - 2.5f, 1.2f, 2.5f);
            Transform content = Obj("Content", dispenser.transform).transform;
            dispenser.BeetView = Obj("Beet", content);
            dispenser.CarrotView = Obj("Carrot", content);
            dispenser.LettuceView = Obj("Lettuce", content);
            dispenser.TurnipView = Obj("Turnip", content);
            ReceiverCluster[] clusters = new ReceiverCluster[4];
            for (int kind = 0; kind < 4; kind++)
            {
                // Each dispenser gets one capacity-1 cluster per seed kind, named after its
                // SeedType. Each cluster holds one BACKYARD_VEGGIES member pointing back at the
                // orchard. The index order ties kinds 0 to 3 to the beet, carrot, lettuce and
                // turnip fields below.
                clusters[kind] = Cluster(((SeedType)kind).ToString(), dispenser.transform, dispenser.transform.position, 1);
                clusters[kind].gameObject.layer = 0;
                Member(((SeedType)kind).ToString(), clusters[kind], InteractableType.BACKYARD_VEGGIES, typeof(BackyardVeggie))
                    .GetComponent<BackyardVeggie>().Orchard = orchard;
            }
            dispenser.BeetCluster = clusters[0];
            dispenser.CarrotCluster = clusters[1];
            dispenser.LettuceCluster = clusters[2];
            dispenser.TurnipCluster = clusters[3];
            // A 0.8 by 0.8 touch area 0.6 in front drives DragAndDropFromVeggieDispenser, which is
            // given both the dispenser and the Content object holding its four veggie views.
            dispenser.TouchDetector = Add<BoxCollider2D>("TouchDetector", dispenser.transform, 0f, 0f, -0.6f);
            dispenser.TouchDetector.size = new Vector2(0.8f, 0.8f);
            dispenser.DragAndDropFromVeggieDispenser = dispenser.TouchDetector.gameObject.AddComponent<DragAndDropFromVeggieDispenser>();
            dispenser.DragAndDropFromVeggieDispenser.VeggieDispenser = dispenser;
            dispenser.DragAndDropFromVeggieDispenser.VeggieDispenserContent = content;
            orchard.VeggieDispensers[i] = dispenser;
        }
        return orchard;
    }
}

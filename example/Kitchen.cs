/*
 * Builds the kitchen's objects and wires their components to each other, parenting each to the
 * room its world position falls in. Item is the base for the movable pieces. Food adds an
 * ingredient and moves it into a one-member cluster on a dispenser of its own; Holder builds that
 * kind of cluster for pans and plates too. Inside adds the drop receiver that pots, pans and
 * plates carry, and Dish builds a cooked dish's content views for the pot and for the plate's
 * pool. Stove and Oven share Storage for their slots, and the stove can start with a pan already
 * on its first ring.
 */
using System;
using UnityEngine;
using static SceneBuilder;

/// <summary>The kitchen's objects as its scene holds them: food, the cat plate, pot, stove, pan, oven and plates.</summary>
public static class Kitchen
{
    /// <summary>A piece of kitchenware with the parts its type needs.</summary>
    public static Interactable Item(string name, Vector3 position, InteractableType type, params Type[] parts)
    {
        // GameScene.Room(position) picks the parent room from the world position, unlike the
        // garden, which always uses one fixed room.
        Interactable item = Props.Interactable(name, GameScene.Room(position), position);
        item.InteractableType = type;
        foreach (Type part in parts) item.gameObject.AddComponent(part);
        return item;
    }

    /// <summary>Food: an ingredient that goes in pans, pots and clusters and is disposed when used. It starts in the
    /// dispenser the kitchen holds it in, a cluster taken from through its touch area, and goes back there when used.</summary>
    public static Interactable Food(string name, Vector3 position, InteractableType type, RecipeIngredients ingredient, params Type[] parts)
    {
        // The ingredient, cluster and disposable parts come first and the caller's extra types
        // after, e.g. EggIngredient for Egg.
        Interactable item = Item(name, position, type, typeof(InteractableIngredient), typeof(InteractableCluster), typeof(InteractableDisposable));
        item.GetComponent<InteractableIngredient>().IngredientType = ingredient;
        foreach (Type part in parts) item.gameObject.AddComponent(part);
        // Each food gets a dispenser object of its own at the same position, named after it, e.g.
        // EggDispenser.
        Transform dispenser = Obj(name + "Dispenser", GameScene.Room(position)).transform;
        dispenser.position = position;
        // worldPositionStays true keeps the food where it stands while it moves into the dispenser
        // cluster's group; the touch object Holder returns is not kept here.
        item.transform.SetParent(Holder(dispenser, dispenser, out _).ClusterGroup, true);
        return item;
    }

    /// <summary>
    /// Makes one child of the item's view per name and returns them in the given order, so Egg and
    /// Pasta read Raw at 0 and Fried or Boiled at 1.
    /// </summary>
    static GameObject[] Views(Interactable item, params string[] names)
    {
        return Array.ConvertAll(names, n => Obj(n, item.View.transform));
    }

    public static Interactable Egg(Vector3 position)
    {
        Interactable egg = Food("Egg", position, InteractableType.COOKING_INGREDIENT, RecipeIngredients.EGG, typeof(EggIngredient));
        GameObject[] views = Views(egg, "Raw", "Fried");
        egg.GetComponent<EggIngredient>().rawEggView = views[0];
        egg.GetComponent<EggIngredient>().friedEggView = views[1];
        return egg;
    }

    public static Interactable Pasta(Vector3 position)
    {
        Interactable pasta = Food("Pasta", position, InteractableType.COOKING_INGREDIENT, RecipeIngredients.PASTA,
            typeof(ChangeTransformOnDrag), typeof(InteractableEdible), typeof(SpaghettiIngredient));
        SpaghettiIngredient spaghetti = pasta.GetComponent<SpaghettiIngredient>();
        // SpaghettiIngredient is pointed at the drag and edible components that Food added to the
        // same object.
        spaghetti.changeTransformOnDrag = pasta.GetComponent<ChangeTransformOnDrag>();
        spaghetti.interactableEdible = pasta.GetComponent<InteractableEdible>();
        GameObject[] views = Views(pasta, "Raw", "Boiled");
        spaghetti.rawPastaView = views[0];
        spaghetti.boiledPastaView = views[1];
        return pasta;
    }

    /// <summary>The cat's plate: a cat-only seat that eats, and the food receiver the bag is poured on.</summary>
    public static CatPlate_FoodReceiver CatPlate(Vector3 position, Interactable bag)
    {
        // The seat takes only the cat. Its capture component and the food receiver each hold a
        // reference to the other, set at the end.
        CaptureCharacter seat = Props.Seat("CatPlate", GameScene.Room(position), position);
        seat.CharacterType = CharacterType.Cat;
        CaptureCat_CatPlate cat = seat.gameObject.AddComponent<CaptureCat_CatPlate>();
        // The receiver is a child of the seat, 0.3 above it and scaled to 0.8.
        CatPlate_FoodReceiver food = Props.Receiver<CatPlate_FoodReceiver>("FoodReceiver", seat.transform, position + Vector3.up * 0.3f, Vector3.one * 0.8f);
        food.CatFood = bag;
        food.CatPlateContent = Obj("Content", seat.transform).transform;
        food.CatFoodParticles = Obj("FoodParticles", seat.transform);
        food.captureCatPlate = cat;
        cat.foodReceiver = food;
        return food;
    }

    /// <summary>A cooked dish's content: the level and the cream, red, green and pasta colours.</summary>
    static CookedDish Dish(GameObject host, Transform view, InteractableServing serving)
    {
        // host carries the CookedDish component while view holds its content objects; the pot
        // passes a child of its view as host, the plate pool passes the dish item itself.
        CookedDish dish = host.AddComponent<CookedDish>();
        dish.interactableServing = serving;
        dish.cookedDishContent = Obj("Content", view).transform;
        dish.creamContent = Obj("Cream", dish.cookedDishContent);
        dish.redContent = Obj("Red", dish.cookedDishContent);
        dish.greenContent = Obj("Green", dish.cookedDishContent);
        dish.pastaContent = Obj("Pasta", dish.cookedDishContent);
        return dish;
    }

    /// <summary>The receiver inside a pot, pan or plate, hidden while its host is dragged.</summary>
    static T Inside<T>(Interactable host, Vector3 position) where T : Component
    {
        // The receiver is named after its type and sits under the host, 0.4 above the given world
        // position, 0.8 wide and 0.4 tall; the host's InteractableReceiver is given its object.
        T receiver = Props.Receiver<T>(typeof(T).Name, host.transform, position + Vector3.up * 0.4f, new Vector3(0.8f, 0.4f, 0.8f));
        host.gameObject.AddComponent<InteractableReceiver>().Receiver = receiver.gameObject;
        return receiver;
    }

    /// <summary>The pot: a storable serving pot with its content and the receiver food is dropped in.</summary>
    public static PotReceiver Pot(Vector3 position)
    {
        Interactable pot = Item("Pot", position, InteractableType.COOKINGPOT, typeof(InteractableServing), typeof(InteractableStorable));
        // Serving tips the pot 30 degrees about z; the jug uses 45.
        pot.GetComponent<InteractableServing>().ServingRotation = new Vector3(0f, 0f, 30f);
        Pot serving = pot.gameObject.AddComponent<Pot>();
        // The cooked dish lives on a CookedDish child of the pot's view, and the same instance is
        // handed to both the Pot and the receiver.
        serving.cookedDishInstance = Dish(Obj("CookedDish", pot.View.transform), pot.View.transform, pot.GetComponent<InteractableServing>());
        PotReceiver receiver = Inside<PotReceiver>(pot, position);
        receiver.potInteractable = pot;
        receiver.CoockedDishInstance = serving.cookedDishInstance;
        // playOnAwake false keeps the steam from starting by itself when the scene loads.
        receiver.steamParticles = Add<ParticleSystem>("Steam", pot.transform);
        receiver.steamParticles.playOnAwake = false;
        return receiver;
    }

    /// <summary>A storage spot with a medium slot for each ring side by side (the stove's two rings, the oven's one).</summary>
    public static ReceiverStorable Storage(string name, Vector3 position, int rings = 1)
    {
        // The box is 1.2 wide per ring, so two rings make it 2.4 wide.
        ReceiverStorable storage = Props.Receiver<ReceiverStorable>(name, GameScene.Room(position), position, new Vector3(1.2f * rings, 0.6f, 1.2f));
        // Only medium slots are used; the small, big and stored-on-start lists are set to empty
        // arrays.
        storage.DestinationsSmall = new Transform[0];
        storage.DestinationsMedium = new Transform[rings];
        // Slots are 1.2 apart and centred: slot i is at x = 1.2 (i - (rings - 1) / 2), so two
        // rings give -0.6 and 0.6 and one ring gives 0; with rings at 0 the medium array is empty.
        for (int i = 0; i < rings; i++) storage.DestinationsMedium[i] = Obj("Slot " + i, storage.transform, 1.2f * (i - (rings - 1) / 2f), 0.3f).transform;
        storage.DestinationsBig = new Transform[0];
        storage.InteractablesStoredOnStart = new InteractableStorable[0];
        return storage;
    }

    /// <summary>The stove: two rings, the pan (if any) standing on the first from the start.</summary>
    public static CookerSteam Stove(Vector3 position, PotReceiver pot, PanCluster pan)
    {
        ReceiverStorable rings = Storage("Stove", position, 2);
        CookerSteam stove = rings.gameObject.AddComponent<CookerSteam>();
        stove.potReceiver = pot;
        stove.panCluster = pan;
        // The pot and pan references are stored either way; without a pan the start list from
        // Storage stays empty.
        if (pan == null) return stove;
        // The pan moves onto ring 0's slot and becomes the one item stored on start, relying on
        // the InteractableStorable that Pan adds.
        pan.Interactable.transform.position = rings.DestinationsMedium[0].position;
        rings.InteractablesStoredOnStart = new[] { pan.Interactable.GetComponent<InteractableStorable>() };
        return stove;
    }

    public static Cooker Oven(Vector3 position)
    {
        Cooker oven = Storage("Oven", position).gameObject.AddComponent<Cooker>();
        // The Cooker is added to the storage object, so GetComponent finds the ReceiverStorable
        // Storage built.
        oven.ReceiverStorable = oven.GetComponent<ReceiverStorable>();
        oven.OvenLight = Obj("OvenLight", oven.transform);
        oven.OvenDoor = Add<BoxCollider2D>("OvenDoorTouch", oven.transform, 0f, 0f, -0.8f).gameObject.AddComponent<Door>();
        oven.OvenDoor.DoorTransform = Obj("OvenDoor", oven.transform).transform;
        oven.OvenDoor.ColliderScaleClosed = Vector3.one;
        // Closed, the touch area keeps the scale 1 and the local position it has right after being
        // created.
        oven.OvenDoor.ColliderPositionClosed = oven.OvenDoor.transform.localPosition;
        // Open, the door lies below the oven, and so does its touch area.
        oven.OvenDoor.ColliderScaleOpen = new Vector3(1f, 0.4f, 1f);
        oven.OvenDoor.ColliderPositionOpen = new Vector3(0f, -0.7f, -0.8f);
        // Opening the oven switches on no other detectors.
        oven.OvenDoor.DetectorsActivatedWhenOpened = new GameObject[0];
        return oven;
    }

    /// <summary>A cluster on a pan, plate or dispenser, taken out through its own touch area.</summary>
    static ReceiverCluster Holder(Transform host, Transform view, out GameObject touch)
    {
        // The cluster object sits under host, while its member group is a child of view, 0.2 up,
        // so members follow the view; it holds one member.
        ReceiverCluster cluster = Add<ReceiverCluster>("Cluster", host);
        cluster.ClusterGroup = Obj("Group", view, 0f, 0.2f).transform;
        cluster.MaxClusterMembers = 1;
        // The touch object, 0.3 in front of the host, goes back through touch so pans and plates
        // can store it next to their own touch collider.
        touch = Obj("ClusterTouch", host, 0f, 0f, -0.3f);
        Add<BoxCollider2D>("Touch", touch.transform).gameObject.AddComponent<DragAndDropFromCluster>().Cluster = cluster;
        return cluster;
    }

    /// <summary>The frying pan: a storable pan that fries what is dropped in it.</summary>
    public static PanCluster Pan(Vector3 position)
    {
        Interactable pan = Item("Pan", position, InteractableType.COOKINGPAN, typeof(InteractableContainer), typeof(InteractableStorable));
        ReceiverCluster cluster = Holder(pan.transform, pan.View.transform, out GameObject touch);
        // PanCluster sits on the pan's cluster and keeps the pan, its steam and both touch
        // objects; PanReceiver, the drop target, points at the same cluster.
        PanCluster events = cluster.gameObject.AddComponent<PanCluster>();
        events.Interactable = pan;
        events.steamParticles = Add<ParticleSystem>("Steam", pan.transform);
        events.steamParticles.playOnAwake = false;
        events.TouchDetectorPan = pan.TouchCollider.gameObject;
        events.TouchDetectorCluster = touch;
        PanReceiver receiver = Inside<PanReceiver>(pan, position);
        receiver.interactable = pan;
        receiver.panCluster = cluster;
        return events;
    }

    /// <summary>A plate with its pools of cooked dishes and sandwiches.</summary>
    public static SandwichReceiver Plate(Vector3 position)
    {
        // Built like the pan, but as a GENERIC container with SandwichCluster and
        // SandwichReceiver, and it is not storable.
        Interactable plate = Item("Plate", position, InteractableType.GENERIC, typeof(InteractableContainer));
        ReceiverCluster cluster = Holder(plate.transform, plate.View.transform, out GameObject touch);
        SandwichCluster events = cluster.gameObject.AddComponent<SandwichCluster>();
        events.Interactable = plate;
        events.TouchDetectorDish = plate.TouchCollider.gameObject;
        events.TouchDetectorCluster = touch;
        SandwichReceiver receiver = Inside<SandwichReceiver>(plate, position);
        receiver.Interactable = plate;
        receiver.SandwichCluster = cluster;

        // Two cooked dishes and two sandwiches are prebuilt in pools under the room, not under the
        // plate; each item keeps its world position when moved into its pool and holds a link back
        // to the pool.
        receiver.cookedDishPool = Add<CookedDishPool>("CookedDishPool", GameScene.Room(position));
        receiver.cookedDishPool.cookedDishes = new CookedDish[2];
        for (int i = 0; i < 2; i++)
        {
            Interactable item = Item("Dish " + i, position, InteractableType.GENERIC, typeof(InteractableServing), typeof(InteractableCluster), typeof(InteractableDisposable));
            item.transform.SetParent(receiver.cookedDishPool.transform, true);
            CookedDish dish = Dish(item.gameObject, item.View.transform, item.GetComponent<InteractableServing>());
            dish.cookedDishPool = receiver.cookedDishPool;
            receiver.cookedDishPool.cookedDishes[i] = dish;
        }
        receiver.SandwichPool = Add<SandwichPool>("SandwichPool", GameScene.Room(position));
        receiver.SandwichPool.Sandwiches = new SandwichRecipe[2];
        for (int i = 0; i < 2; i++)
        {
            Interactable item = Item("Sandwich " + i, position, InteractableType.SANDWICH, typeof(InteractableCluster), typeof(InteractableDisposable), typeof(InteractableEdible));
            item.transform.SetParent(receiver.SandwichPool.transform, true);
            SandwichRecipe recipe = item.gameObject.AddComponent<SandwichRecipe>();
            recipe.SandwichPool = receiver.SandwichPool;
            // Every layer kind gets seven objects from Slices; FriedEggs uses the ones named Egg.
            recipe.TomatoSlices = Slices(item, "Tomato");
            recipe.BreadSlices = Slices(item, "Bread");
            recipe.MushroomSlices = Slices(item, "Mushroom");
            recipe.LettuceSlices = Slices(item, "Lettuce");
            recipe.OnionSlices = Slices(item, "Onion");
            recipe.FriedEggs = Slices(item, "Egg");
            recipe.TofuSlices = Slices(item, "Tofu");
            receiver.SandwichPool.Sandwiches[i] = recipe;
        }
        return receiver;
    }

    static Transform[] Slices(Interactable sandwich, string name)
    {
        // Seven children named after the layer, under the sandwich's view.
        return Array.ConvertAll(Many(name, sandwich.View.transform, 7), g => g.transform);
    }

    /// <summary>A tap target: a door handle or similar with its touch collider.</summary>
    public static Door Door(string name, Transform parent, Vector3 localPosition)
    {
        // The touch collider and the Door on it go at localPosition under parent, while
        // DoorTransform is a separate child named without the Touch suffix.
        Door door = Add<BoxCollider2D>(name + "Touch", parent, localPosition.x, localPosition.y, localPosition.z).gameObject.AddComponent<Door>();
        door.DoorTransform = Obj(name, parent).transform;
        // Open and closed values are equal, so opening neither moves nor rescales this touch area,
        // unlike the oven door's, which drops lower.
        door.ColliderScaleOpen = door.ColliderScaleClosed = Vector3.one;
        door.ColliderPositionOpen = door.ColliderPositionClosed = localPosition;
        door.DetectorsActivatedWhenOpened = new GameObject[0];
        return door;
    }

    public static Toaster Toaster(Vector3 position)
    {
        Toaster toaster = Props.Receiver<Toaster>("Toaster", GameScene.Room(position), position, new Vector3(1f, 2f, 1f));
        // steamParticles and toastGroup are read right after Wire and are not set here, while the
        // two fields named in the call are assigned below.
        Wire(toaster, "toasterCluster", "touchDetectorToaster");
        toaster.steamParticles.playOnAwake = false;
        toaster.toasterCluster = Add<ReceiverCluster>("ToasterCluster", toaster.transform);
        toaster.toasterCluster.ClusterGroup = Obj("Group", toaster.toastGroup).transform;
        // The toast cluster holds one member, and its touch object, 0.6 in front, takes from it
        // through DragAndDropFromCluster.
        toaster.toasterCluster.MaxClusterMembers = 1;
        toaster.toasterCluster.gameObject.AddComponent<ToasterCluster>().toaster = toaster;
        toaster.touchDetectorToaster = Obj("TouchDetector", toaster.transform, 0f, 0f, -0.6f);
        Add<BoxCollider2D>("Touch", toaster.touchDetectorToaster.transform).gameObject.AddComponent<DragAndDropFromCluster>().Cluster = toaster.toasterCluster;
        return toaster;
    }

    public static KitchenTap Tap(Vector3 position)
    {
        // RoomController is looked up by the number of the room the position falls in.
        KitchenTap tap = Wire(Add<BoxCollider2D>("Tap", GameScene.Room(position)).gameObject.AddComponent<KitchenTap>(), "KitchenReceiver", "RoomController");
        tap.transform.position = position;
        tap.RoomController = SceneController.instance.GetRoom(GameScene.RoomOf(position));
        KitchenTapReceiver receiver = Props.Receiver<KitchenTapReceiver>("Sink", GameScene.Room(position), position + new Vector3(0f, -1f, 0f), new Vector3(1f, 2f, 1f));
        receiver.KitchenTap = tap;
        // KitchenReceiver is the BoxCollider of the sink receiver placed 1 below the tap, and it
        // starts disabled.
        tap.KitchenReceiver = receiver.GetComponent<BoxCollider>();
        tap.KitchenReceiver.enabled = false;
        return tap;
    }

    /// <summary>A glass with its water, juice and tea, and the receiver a jug pours into.</summary>
    public static InteractableDrinkable Glass(Vector3 position)
    {
        Interactable glass = Item("Glass", position, InteractableType.GLASS, typeof(InteractableDrinkable));
        InteractableDrinkable drink = glass.GetComponent<InteractableDrinkable>();
        drink.contentGroup = Obj("Content", glass.View.transform).transform;
        drink.waterContent = Obj("Water", drink.contentGroup);
        drink.juiceContent = Obj("Juice", drink.contentGroup);
        drink.teaContent = Obj("Tea", drink.contentGroup);
        // The glass's receiver is a child 0.4 above it, flagged as a drink target.
        ServingReceiver receiver = Props.Receiver<ServingReceiver>("GlassReceiver", glass.transform, position + Vector3.up * 0.4f, new Vector3(0.6f, 1f, 0.6f));
        receiver.interactable = glass;
        receiver.isDrink = true;
        return drink;
    }

    public static Jug Jug(Vector3 position)
    {
        Interactable item = Item("Jug", position, InteractableType.GLASSFILLER, typeof(InteractableServing), typeof(Jug));
        // The jug serves juice, tipping 45 degrees about z.
        item.GetComponent<InteractableServing>().drinkType = DrinkTypes.JUICE;
        item.GetComponent<InteractableServing>().ServingRotation = new Vector3(0f, 0f, 45f);
        item.GetComponent<Jug>().JugContent = Obj("JugContent", item.View.transform);
        return item.GetComponent<Jug>();
    }

    public static KitchenTrash_DoorDelegate TrashCabinet(Vector3 position)
    {
        GameObject cabinet = Obj("TrashCabinet", GameScene.Room(position));
        cabinet.transform.position = position;
        // The door and its touch area are 0.8 in front of the cabinet; the trash delegate sits on
        // the door, and the detector lives under the Trash object.
        Door door = Door("TrashDoor", cabinet.transform, new Vector3(0f, 0f, -0.8f));
        KitchenTrash_DoorDelegate trash = door.gameObject.AddComponent<KitchenTrash_DoorDelegate>();
        trash.KitchenTrash = Obj("Trash", cabinet.transform);
        trash.TrashDetector = Props.Receiver<KitchenTrash>("TrashDetector", trash.KitchenTrash.transform, position, new Vector3(1f, 2f, 1f)).gameObject;
        return trash;
    }

    public static Bin Bin(Vector3 position)
    {
        Bin bin = Props.Receiver<Bin>("Bin", GameScene.Room(position), position, new Vector3(1f, 2f, 1f));
        bin.BinTopView = Obj("Lid", bin.transform).transform;
        // Opening turns the lid -80 degrees about x.
        bin.BinTopRotationOpen = new Vector3(-80f, 0f, 0f);
        return bin;
    }

    public static Dishwasher_OpenClose Dishwasher(Vector3 position)
    {
        GameObject dishwasher = Obj("Dishwasher", GameScene.Room(position));
        dishwasher.transform.position = position;
        Dishwasher_OpenClose rack = Door("DishwasherDoor", dishwasher.transform, new Vector3(0f, 0f, -0.8f)).gameObject.AddComponent<Dishwasher_OpenClose>();
        // The tray sits 0.22 in front, between the dishwasher body and its door at 0.8.
        rack.DishwasherTray = Obj("Tray", dishwasher.transform, 0f, 0f, -0.22f).transform;
        return rack;
    }

    public static SaltPepper_DropParticles Salt(Vector3 position)
    {
        Interactable salt = Item("Salt", position, InteractableType.GENERIC, typeof(SaltPepper_DropParticles));
        SaltPepper_DropParticles shaker = salt.GetComponent<SaltPepper_DropParticles>();
        shaker.VesselView = Obj("Vessel", salt.View.transform).transform;
        // The particle system is a child of the vessel view.
        shaker.Particles = Add<ParticleSystem>("Particles", shaker.VesselView).gameObject;
        return shaker;
    }
}

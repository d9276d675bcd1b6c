using System;
using UnityEngine;
using static SceneBuilder;

/// <summary>The kitchen's objects as its scene holds them: food, the cat plate, pot, stove, pan, oven and plates.</summary>
public static class Kitchen
{
    /// <summary>A piece of kitchenware with the parts its type needs.</summary>
    public static Interactable Item(string name, Vector3 position, InteractableType type, params Type[] parts)
    {
        Interactable item = Props.Interactable(name, GameScene.Room(), position);
        item.InteractableType = type;
        foreach (Type part in parts) item.gameObject.AddComponent(part);
        return item;
    }

    /// <summary>Food: an ingredient that goes in pans, pots and clusters and is disposed when used.</summary>
    public static Interactable Food(string name, Vector3 position, InteractableType type, RecipeIngredients ingredient, params Type[] parts)
    {
        Interactable item = Item(name, position, type, typeof(InteractableIngredient), typeof(InteractableCluster), typeof(InteractableDisposable));
        item.GetComponent<InteractableIngredient>().IngredientType = ingredient;
        foreach (Type part in parts) item.gameObject.AddComponent(part);
        return item;
    }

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
        CaptureCharacter seat = Props.Seat("CatPlate", GameScene.Room(), position);
        seat.CharacterType = CharacterType.Cat;
        CaptureCat_CatPlate cat = seat.gameObject.AddComponent<CaptureCat_CatPlate>();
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
        CookedDish dish = host.AddComponent<CookedDish>();
        dish.interactableServing = serving;
        dish.cookedDishContent = Obj("Content", view).transform;
        dish.creamContent = Obj("Cream", dish.cookedDishContent);
        dish.redContent = Obj("Red", dish.cookedDishContent);
        dish.greenContent = Obj("Green", dish.cookedDishContent);
        dish.pastaContent = Obj("Pasta", dish.cookedDishContent);
        return dish;
    }

    /// <summary>The pot: a storable serving pot with its content and the receiver food is dropped in.</summary>
    public static PotReceiver Pot(Vector3 position)
    {
        Interactable pot = Item("Pot", position, InteractableType.COOKINGPOT, typeof(InteractableServing), typeof(InteractableStorable));
        Pot serving = pot.gameObject.AddComponent<Pot>();
        serving.cookedDishInstance = Dish(Obj("CookedDish", pot.View.transform), pot.View.transform, pot.GetComponent<InteractableServing>());
        PotReceiver receiver = Props.Receiver<PotReceiver>("PotReceiver", pot.transform, position + Vector3.up * 0.4f, new Vector3(0.8f, 0.4f, 0.8f));
        receiver.potInteractable = pot;
        receiver.CoockedDishInstance = serving.cookedDishInstance;
        receiver.steamParticles = Add<ParticleSystem>("Steam", pot.transform);
        receiver.steamParticles.playOnAwake = false;
        pot.gameObject.AddComponent<InteractableReceiver>().Receiver = receiver.gameObject;
        return receiver;
    }

    /// <summary>A storage spot with one medium slot (a stove ring or the oven).</summary>
    public static ReceiverStorable Storage(string name, Vector3 position)
    {
        ReceiverStorable storage = Props.Receiver<ReceiverStorable>(name, GameScene.Room(), position, new Vector3(1.2f, 0.6f, 1.2f));
        storage.DestinationsSmall = new Transform[0];
        storage.DestinationsMedium = new[] { Obj("Slot", storage.transform, 0f, 0.3f).transform };
        storage.DestinationsBig = new Transform[0];
        storage.InteractablesStoredOnStart = new InteractableStorable[0];
        return storage;
    }

    public static CookerSteam Stove(Vector3 position, PotReceiver pot, PanCluster pan)
    {
        CookerSteam stove = Storage("Stove", position).gameObject.AddComponent<CookerSteam>();
        stove.potReceiver = pot;
        stove.panCluster = pan;
        return stove;
    }

    public static Cooker Oven(Vector3 position)
    {
        Cooker oven = Storage("Oven", position).gameObject.AddComponent<Cooker>();
        oven.ReceiverStorable = oven.GetComponent<ReceiverStorable>();
        oven.OvenLight = Obj("OvenLight", oven.transform);
        oven.OvenDoor = Add<BoxCollider2D>("OvenDoorTouch", oven.transform, 0f, 0f, -0.8f).gameObject.AddComponent<Door>();
        oven.OvenDoor.DoorTransform = Obj("OvenDoor", oven.transform).transform;
        oven.OvenDoor.ColliderScaleOpen = oven.OvenDoor.ColliderScaleClosed = Vector3.one;
        oven.OvenDoor.ColliderPositionOpen = oven.OvenDoor.ColliderPositionClosed = oven.OvenDoor.transform.localPosition;
        oven.OvenDoor.DetectorsActivatedWhenOpened = new GameObject[0];
        return oven;
    }

    /// <summary>A cluster on a pan or plate, taken out through its own touch area.</summary>
    static ReceiverCluster Holder(Interactable host, out GameObject touch)
    {
        ReceiverCluster cluster = Add<ReceiverCluster>("Cluster", host.transform);
        cluster.ClusterGroup = Obj("Group", host.View.transform, 0f, 0.2f).transform;
        cluster.MaxClusterMembers = 1;
        touch = Obj("ClusterTouch", host.transform, 0f, 0f, -0.3f);
        Add<BoxCollider2D>("Touch", touch.transform).gameObject.AddComponent<DragAndDropFromCluster>().Cluster = cluster;
        return cluster;
    }

    /// <summary>The frying pan: a storable pan that fries what is dropped in it.</summary>
    public static PanCluster Pan(Vector3 position)
    {
        Interactable pan = Item("Pan", position, InteractableType.COOKINGPAN, typeof(InteractableContainer), typeof(InteractableStorable));
        ReceiverCluster cluster = Holder(pan, out GameObject touch);
        PanCluster events = cluster.gameObject.AddComponent<PanCluster>();
        events.Interactable = pan;
        events.steamParticles = Add<ParticleSystem>("Steam", pan.transform);
        events.steamParticles.playOnAwake = false;
        events.TouchDetectorPan = pan.TouchCollider.gameObject;
        events.TouchDetectorCluster = touch;
        PanReceiver receiver = Props.Receiver<PanReceiver>("PanReceiver", pan.transform, position + Vector3.up * 0.4f, new Vector3(0.8f, 0.4f, 0.8f));
        receiver.interactable = pan;
        receiver.panCluster = cluster;
        pan.gameObject.AddComponent<InteractableReceiver>().Receiver = receiver.gameObject;
        return events;
    }

    /// <summary>A plate with its pools of cooked dishes and sandwiches.</summary>
    public static SandwichReceiver Plate(Vector3 position)
    {
        Interactable plate = Item("Plate", position, InteractableType.GENERIC, typeof(InteractableContainer));
        ReceiverCluster cluster = Holder(plate, out GameObject touch);
        SandwichCluster events = cluster.gameObject.AddComponent<SandwichCluster>();
        events.Interactable = plate;
        events.TouchDetectorDish = plate.TouchCollider.gameObject;
        events.TouchDetectorCluster = touch;
        SandwichReceiver receiver = Props.Receiver<SandwichReceiver>("PlateReceiver", plate.transform, position + Vector3.up * 0.4f, new Vector3(0.8f, 0.4f, 0.8f));
        receiver.Interactable = plate;
        receiver.SandwichCluster = cluster;
        plate.gameObject.AddComponent<InteractableReceiver>().Receiver = receiver.gameObject;

        receiver.cookedDishPool = Add<CookedDishPool>("CookedDishPool", GameScene.Room());
        receiver.cookedDishPool.cookedDishes = new CookedDish[2];
        for (int i = 0; i < 2; i++)
        {
            Interactable item = Item("Dish " + i, position, InteractableType.GENERIC, typeof(InteractableServing), typeof(InteractableCluster), typeof(InteractableDisposable));
            item.transform.SetParent(receiver.cookedDishPool.transform, true);
            CookedDish dish = Dish(item.gameObject, item.View.transform, item.GetComponent<InteractableServing>());
            dish.cookedDishPool = receiver.cookedDishPool;
            receiver.cookedDishPool.cookedDishes[i] = dish;
        }
        receiver.SandwichPool = Add<SandwichPool>("SandwichPool", GameScene.Room());
        receiver.SandwichPool.Sandwiches = new SandwichRecipe[2];
        for (int i = 0; i < 2; i++)
        {
            Interactable item = Item("Sandwich " + i, position, InteractableType.SANDWICH, typeof(InteractableCluster), typeof(InteractableDisposable));
            item.transform.SetParent(receiver.SandwichPool.transform, true);
            SandwichRecipe recipe = item.gameObject.AddComponent<SandwichRecipe>();
            recipe.SandwichPool = receiver.SandwichPool;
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
        return Array.ConvertAll(Many(name, sandwich.View.transform, 7), g => g.transform);
    }
}

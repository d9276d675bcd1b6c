/*
 * Builds the whole game scene in code. Stage makes the camera, the scene controller with its
 * rooms, the character dock and the effects. Build then adds the UI, the day/night selector, room
 * 1's family and furniture, and every room's props through Furnish. Rooms lie along x,
 * RoomDistance apart, so RoomOf and Room(Vector3) map any world point to a room's interactables
 * group, and At gives points relative to a room's centre. Stage must run first, because Room,
 * Camera.main and the dock are all looked up from what it made.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using static SceneBuilder;

/// <summary>The game scene as Unity would load it, built in parts that the tests reuse.</summary>
public static class GameScene
{
    /// <summary>
    /// Room i's controller sits at x = 9.5 × i, so room 3 is centred at 28.5. The camera and At use
    /// the same spacing.
    /// </summary>
    public const float RoomDistance = 9.5f;
    /// <summary>
    /// family and familyTypes are parallel arrays that Build pairs by index, so both must keep the
    /// same length and order.
    /// </summary>
    static readonly string[] family = { "Father", "Mother", "Son", "Daughter", "Baby", "Cat" };
    static readonly CharacterType[] familyTypes =
        { CharacterType.Adult_Male, CharacterType.Adult_Female, CharacterType.Kid_Male, CharacterType.Kid_Female, CharacterType.Baby, CharacterType.Cat };

    /// <summary>Camera, scene sounds, the scene controller with its eight rooms and music, and the character dock.</summary>
    public static SceneController Stage()
    {
        Camera camera = Add<Camera>("Main Camera");
        // This tag is what lets Build find this camera through Camera.main.
        camera.tag = "MainCamera";
        CameraController2D framing = camera.gameObject.AddComponent<CameraController2D>();  // places the camera as it wakes
        // Both camera positions have x = RoomDistance, which is room 1's centre.
        framing.CameraPosition_Phone = new Vector3(RoomDistance, 2.5f, -9.7f);
        framing.CameraPosition_Tablet = new Vector3(RoomDistance, 3f, -11.5f);
        framing.CameraRotation_Tablet = new Vector3(5f, 0f, 0f);
        // The blur is added but disabled; GameDelegate later receives it as mainCamera.
        camera.gameObject.AddComponent<BlurOptimized>().enabled = false;
        camera.gameObject.AddComponent<Physics2DRaycaster>();
        Wire(Add<SceneSound>("SceneSound"));
        SceneController scene = Add<SceneController>("SceneController");
        // Makes one RoomController per RoomList slot, each RoomDistance further along x and
        // numbered by its index.
        for (int i = 0; i < scene.RoomList.Length; i++)
        {
            RoomController room = Add<RoomController>("Room " + i, scene.transform, RoomDistance * i);
            room.RoomNumber = i;
            room.RoomView = Obj("RoomView", room.transform).transform;
            room.InteractablesGroup = Obj("Interactables", room.transform).transform;
            scene.RoomList[i] = room;
        }
        // One floor serves all rooms. Centred at x = 9.5 × 3.5 = 33.25 and 80 wide, it spans x
        // from -6.75 to 73.25, covering room 0's left edge at -4.75 and room 7's right edge at
        // 71.25.
        Add<BoxCollider>("Floor", scene.transform, RoomDistance * 3.5f, -0.1f, 0f).size = new Vector3(80f, 1f, 30f);
        scene.Musics = new[] { Clip("Music 1", 30f), Clip("Music 2", 30f), Clip("Music 3", 30f) };
        scene.Glow = Add<MeshRenderer>("Glow", scene.transform);
        // The dock is a child of the camera, so it moves with the view.
        CharacterSelectionDock dock = Add<CharacterSelectionDock>("CharacterSelectionDock", camera.transform);
        dock.bottomAnchor = Obj("BottomAnchor", dock.transform, 0f, -3.2f, 5.5f).transform;
        // Its anchor is kept on the bottom edge at the viewport's horizontal middle, 5.5 ahead.
        AnchorToEdges(dock.bottomAnchor, camera, new Vector3(0.5f, 0f, 5.5f), LocateInEdge2D.Edges.Bottom);
        Transform tray = Obj("Tray", dock.bottomAnchor).transform;
        dock.charactersGroup = Obj("Characters", tray, 0f, 0.9f).transform;
        dock.slider = Add<CharacterSelectionDockSlider>("Slider", tray);
        dock.slider.selectionDock = dock;
        dock.slider.dockTransform = tray;
        BoxCollider2D bag = dock.slider.gameObject.AddComponent<BoxCollider2D>();
        bag.size = new Vector2(0.8f, 0.5f);
        bag.offset = new Vector2(0f, 0.25f);  // the bag stands on the screen's bottom edge, where a finger reaches it
        dock.dockButton = dock.slider.transform;
        // The empty-dock detector is a 3 by 1.5 by 0.5 receiver on the character strip, linked
        // back to the dock a few lines below.
        dock.characterDetector = Props.Receiver<CharacterSelectionDetector>("EmptyDockDetector", dock.charactersGroup, Vector3.zero, new Vector3(3f, 1.5f, 0.5f)).GetComponent<BoxCollider>();
        dock.characterDetector.transform.localPosition = Vector3.zero;  // on the strip, where the buttons' detectors are
        dock.characterDetector.GetComponent<CharacterSelectionDetector>().dock = dock;
        Wire(dock.slider);
        Wire(dock);
        scene.characterSelectionDock = dock;
        Wire(Add<EffectsController>("EffectsController"));
        // EffectsController.instance is read right after the controller is added and wired. Each
        // of its three particle pools gets three child particles through Burst.
        foreach (GameObject pool in new[] { EffectsController.instance.TapParticles, EffectsController.instance.DustParticles, EffectsController.instance.SuccessParticles })
            for (int i = 0; i < 3; i++) Burst(Obj("Particle " + i, pool.transform));
        return scene;
    }

    /// <summary>A piece kept at the screen's edges, 5.5 in front of the camera: each edge's distance measured on this
    /// camera's frame (the edges CameraController2D computes are an orthographic camera's, none here).</summary>
    static void AnchorToEdges(Transform piece, Camera camera, Vector3 viewport, params LocateInEdge2D.Edges[] edges)
    {
        // Turns the viewport point into a world point at the given depth, then into the camera's
        // local space. For example, viewport (0.5, 0, 5.5) gives a point 5.5 ahead on the bottom
        // edge, with local x 0 and a negative local y.
        Vector3 at = camera.transform.InverseTransformPoint(camera.ViewportToWorldPoint(viewport));
        // Left and Right edges use the local x as their Desviation, Top and Bottom use the local
        // y. There is one EdgesToLocate per edge passed, in the same order.
        piece.gameObject.AddComponent<LocateInEdge2D>().AdjustProperties = edges.Select(edge => new LocateInEdge2D.EdgesToLocate
            { ToEdge = edge, Desviation = edge == LocateInEdge2D.Edges.Left || edge == LocateInEdge2D.Edges.Right ? at.x : at.y }).ToArray();
    }

    /// <summary>The room a test or the example plays in (room 1, where the game starts).</summary>
    public static Transform Room(int number = 1)
    {
        // Needs the scene controller that Stage built. Returns the room's interactables group, not
        // the room's own transform.
        return SceneController.instance.GetRoom(number).InteractablesGroup;
    }

    /// <summary>The room a world position stands in, whose group holds what is built there.</summary>
    public static Transform Room(Vector3 position) { return Room(RoomOf(position)); }

    /// <summary>
    /// Rounds x / RoomDistance to the nearest room: x = 15.8 gives 1.66, room 2, and x = -2 gives
    /// -0.21, room 0. System.Math.Round sends halves to even, so a point exactly 4.75 past a centre
    /// goes to the even room of the two.
    /// </summary>
    public static int RoomOf(Vector3 position) { return (int)System.Math.Round(position.x / RoomDistance); }

    /// <summary>The whole game scene: the stage, the game's user interface, the day/night selector, the family,
    /// the sofa, the cat bed, the house door and the in-game introduction.</summary>
    public static void Build()
    {
        // Stage comes first, because everything below looks up rooms, the dock or Camera.main from
        // it.
        SceneController scene = Stage();
        GameObject canvas = UI("GameCanvas", null);
        canvas.AddComponent<Canvas>();
        GameUIManager ui = canvas.AddComponent<GameUIManager>();
        ui.MenuButton = UI("MenuButton", canvas.transform);
        ui.BuyFullVersionGroup = UI("BuyFullVersionGroup", canvas.transform);
        ui.BuyFullVersionController = Wire(ui.BuyFullVersionGroup.AddComponent<BuyFullVersionController>());
        ui.GameTitleGroup = UI("GameTitleGroup", canvas.transform);
        GameTitleController title = Wire(ui.GameTitleGroup.AddComponent<GameTitleController>());
        title.ButtonPlayTransform.gameObject.AddComponent<PlayButton>();
        // Introduction is the name given to Wire; the field is set further down once the
        // introduction exists.
        Wire(ui, "Introduction");

        Transform camera = Camera.main.transform;
        // curtains is the name given to Wire; Furniture later fills that field with room 1's
        // curtains.
        AmbientLight light = Wire(Add<AmbientLight>("AmbientLight"), "curtains");
        light.glow.AddComponent<MeshRenderer>();
        light.hourToTurnOnLights = 0.5f;
        // The light's colour runs from white at key 0 to a dark blue (0.2, 0.2, 0.4) at key 1.
        light.ambientColor.colorKeys = new[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(new Color(0.2f, 0.2f, 0.4f), 1f) };
        AmbientLightSelection selector = Wire(Add<AmbientLightSelection>("AmbientLightSelection", camera, 0f, 0f, 5.5f), "ambientLight");
        selector.ambientLight = light;
        // SetParent with false keeps local values, so the anchor, and then the selector under it,
        // keep their local offsets under the new parent.
        selector.topRightAnchor.SetParent(camera, false);
        // Anchored to the top-right corner, viewport (1, 1) at depth 5.5, and kept there from both
        // the right and the top edge.
        AnchorToEdges(selector.topRightAnchor, Camera.main, new Vector3(1f, 1f, 5.5f), LocateInEdge2D.Edges.Right, LocateInEdge2D.Edges.Top);
        selector.transform.SetParent(selector.topRightAnchor, false);
        selector.sliderKnobTransform.SetParent(selector.sliderGroup, false);
        // The knob sits inside the slider group at (-0.75, -0.4). The tap detector sits at (-0.4,
        // -0.4) with a 0.5 square area that calls OnTap.
        selector.sliderKnobTransform.localPosition = new Vector3(-0.75f, -0.4f, 0f);
        selector.tapDetector.transform.localPosition = new Vector3(-0.4f, -0.4f, 0f);
        OnTap(selector.tapDetector, new Vector2(0.5f, 0.5f), selector.OnTap);
        // The drag detector rides on the knob, with a 0.4 square collider and a touch detector
        // that points back to the selector.
        selector.knobDragDetector.transform.SetParent(selector.sliderKnobTransform, false);
        selector.knobDragDetector.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
        selector.knobDragDetector.AddComponent<AmbientLightKnobTouchDetector>().ambientLightSelection = selector;

        // Room 1's own transform, not its interactables group, parents the seats, the characters
        // and the house door.
        Transform room = scene.GetRoom(1).transform;
        // The seats start before the introduction seats the first adult, and stand clear of its walks and where they end.
        CaptureCharacter sofa = Props.Seat("Sofa", room, new Vector3(RoomDistance - 4.2f, 1f, 2.3f));
        CaptureCharacter catBed = Props.Seat("CatBed", room, new Vector3(RoomDistance + 2.5f, 0.8f, 2.3f));
        // Only the cat may use the cat bed.
        catBed.CharacterType = CharacterType.Cat;
        GameObject director = Obj("GameDelegate");
        Introduction introduction = director.AddComponent<Introduction>();
        // The characters group is offset by -RoomDistance from room 1. Members get x = 9.5 + i -
        // 2.5, so the six stand at 7, 8, 9, 10, 11 and 12, one unit apart.
        introduction.charactersGroup = Obj("Characters", room, -RoomDistance, 1f).transform;
        for (int i = 0; i < family.Length; i++) Member(family[i], familyTypes[i], introduction.charactersGroup, new Vector3(RoomDistance + i - 2.5f, 1f, 1f));
        // Makes one dock button per direct child of the characters group, in child order, once the
        // whole family exists.
        foreach (Transform member in introduction.charactersGroup) DockButton(scene.characterSelectionDock, member.GetComponent<Character>());
        introduction.sofa = sofa;
        introduction.catBed = catBed;
        introduction.houseDoor = Obj("HouseDoor", room, 2.4f - RoomDistance).transform;
        introduction.camera = camera;
        introduction.dockSlider = scene.characterSelectionDock.slider;
        // The four introduction outfits go in room 1 at x offsets 2.3, 3, 3.7 and 4.4, 0.7 apart.
        introduction.FatherShirt2 = Outfit("FatherShirt2", CharacterType.Adult_Male, OutfitType.SHIRT2, 2.3f);
        introduction.MotherDress2 = Outfit("MotherDress2", CharacterType.Adult_Female, OutfitType.DRESS2, 3f);
        introduction.SonShirt2 = Outfit("SonShirt2", CharacterType.Kid_Male, OutfitType.SHIRT2, 3.7f);
        introduction.DaugtherDress2 = Outfit("DaugtherDress2", CharacterType.Kid_Female, OutfitType.DRESS2, 4.4f);
        ui.Introduction = introduction;

        Furniture(room, light);
        // First throws if no Baby exists; the family array includes one.
        Furnish(introduction.charactersGroup.GetComponentsInChildren<Character>().First(c => c.CharacterType == CharacterType.Baby));

        // GameDelegate shares the director object with Introduction and is added after all props
        // are built.
        GameDelegate game = director.AddComponent<GameDelegate>();
        game.CharacterSelectionDock = scene.characterSelectionDock;
        game.ambientLightSelection = selector;
        game.GameTitle = title;
        game.mainCamera = camera.GetComponent<BlurOptimized>();
        game.touchRaycaster = camera.GetComponent<Physics2DRaycaster>();
    }

    /// <summary>A character's button in the dock: its View, its TouchDetector and its two drop detectors.</summary>
    static void DockButton(CharacterSelectionDock dock, Character character)
    {
        // The button is named after its character and placed on the dock's character strip.
        CharacterSelectionButton button = Add<CharacterSelectionButton>("Button " + character.name, dock.charactersGroup);
        button.originalCharacter = character;
        Obj("View", button.transform, 0f, -1.3f, -0.4f).AddComponent<KeepRotation>();  // its character stands upright under the tilted camera
        BoxCollider2D touch = Add<BoxCollider2D>("TouchDetector", button.transform, 0f, 0f, -0.5f);
        touch.size = new Vector2(0.6f, 0.8f);
        touch.gameObject.AddComponent<CharacterSelectionButtonTouchDetector>().dock = dock;
        // Two drop detectors: Left with positionDelta 0 and Right with 1. Both sit at the button's
        // origin with unit size, and each is kept as the button's left or right collider.
        for (int side = 0; side < 2; side++)
        {
            CharacterSelectionDetector detector = Props.Receiver<CharacterSelectionDetector>(side == 0 ? "Left" : "Right", button.transform, Vector3.zero, Vector3.one);
            detector.transform.localPosition = Vector3.zero;
            detector.dock = dock;
            detector.button = button;
            detector.positionDelta = side;
            if (side == 0) button.leftCollider = detector.GetComponent<BoxCollider>(); else button.rightCollider = detector.GetComponent<BoxCollider>();
        }
    }

    /// <summary>Room 1's curtains, lamp (lit by the day/night selector too) and the street outside.</summary>
    static void Furniture(Transform room, AmbientLight light)
    {
        // ambientLight is the name given to Wire and is set on the next line. The curtains start
        // with their sunbeam hidden.
        Curtains curtains = Wire(Add<Curtains>("Curtains", room, -1f, 2.5f, 1.5f), "ambientLight");
        curtains.ambientLight = light;
        curtains.Sunbeam.gameObject.SetActive(false);
        // The ambient light's curtains array holds just these curtains.
        light.curtains = new[] { curtains };
        for (int side = 0; side < 2; side++)
        {
            // Detectors at x -0.6 and 0.6, each 0.5 by 1, cover the two halves; each has exactly
            // one of isLeftSide or isRightSide set.
            CurtainsTouchDetector detector = Add<CurtainsTouchDetector>(side == 0 ? "LeftDetector" : "RightDetector", curtains.transform, side == 0 ? -0.6f : 0.6f);
            detector.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 1f);
            detector.curtains = curtains;
            detector.isLeftSide = side == 0;
            detector.isRightSide = side == 1;
        }
        ToggleLights lamp = Wire(Add<ToggleLights>("Lamp", room, 3.5f, 2.5f, 1.5f), "LightScreen", "TouchDetector");
        lamp.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        // The lamp's light object starts inactive, so the lamp begins off.
        lamp.LightObject.SetActive(false);
        Add<AmbientLightReaction>("NightLight", room).target = Obj("NightLightGlow", room);
        // The street is made at the scene root, not under a room, with one car transform per slot
        // of its cars array.
        EnvironmentController street = Add<EnvironmentController>("Street");
        for (int i = 0; i < street.cars.Length; i++) street.cars[i] = Obj("Car " + i, street.transform).transform;
    }

    /// <summary>A point in a room: dx from its centre, on the floor at the front unless said otherwise.</summary>
    static Vector3 At(int room, float dx, float y = 0.7f, float z = -2.5f) { return new Vector3(RoomDistance * room + dx, y, z); }

    /// <summary>Every room's objects, one of each that a job of its area uses: the laundry (room 0), the living room (1),
    /// the kitchen (2), the bedroom (3), the nursery (4), the bathroom (5) and the garden (6).</summary>
    static void Furnish(Character baby)
    {
        // The laundry is the only room-0 piece, placed at x = -2.
        Bathroom.Laundry(At(0, -2f, 1f, 0f));

        // Room 1's things stand clear of the introduction's walks, of where they end and of the way down to the dock.
        Bedroom.RockingChair(At(1, 4.2f, 0.8f, 2.3f));
        Bedroom.Arrow(At(1, 0f, 3.2f, 1.5f));
        Bedroom.Laptop(At(1, -1.9f, 0.7f, -3.5f));
        Bedroom.Radio(At(1, -0.9f, 0.7f, -3.5f));
        Bedroom.Plant(At(1, 0.1f, 0.7f, -3.5f));
        Bedroom.Handheld<Phone_Ring>("Phone", At(1, -4.1f));
        Bedroom.Handheld<Duster_MoveOnDrag>("Duster", At(1, 3.1f, 0.7f, -0.3f));
        Bedroom.Guitar(At(1, -3.3f));
        Bedroom.Skate(At(1, 2.7f, 1.2f));
        Bedroom.Wall(At(1, 3.5f));

        // The cat food bag is passed to the cat plate beside it.
        Interactable bag = Kitchen.Item("CatFood", At(2, 3f), InteractableType.CAT_FOOD);
        Kitchen.CatPlate(At(2, 4f, 0.8f), bag);
        // The pot and pan are built first and handed to the stove. At(2, -3.2, 0.6, 1.5) puts the
        // stove at (15.8, 0.6, 1.5).
        Kitchen.Stove(At(2, -3.2f, 0.6f, 1.5f), Kitchen.Pot(At(2, -3f, 1f, 0f)), Kitchen.Pan(At(2, -3.2f, 1f, 1.5f)));
        Kitchen.Oven(At(2, -0.8f, 0.6f, 1.5f));
        Kitchen.Toaster(At(2, 1f, 1f, 1.5f));
        Kitchen.Tap(At(2, 2.6f, 2.5f, 1.5f));
        Kitchen.Dishwasher(At(2, 4f, 0.8f, 1.5f));
        Kitchen.Plate(At(2, -1.5f, 1f, 0f));
        Kitchen.Jug(At(2, 0f, 1f, 0f));
        Kitchen.Glass(At(2, 1f, 1f, 0f));
        Kitchen.Salt(At(2, 2f, 1f, 0f));
        Kitchen.TrashCabinet(At(2, 3.2f, 0.8f, 0f));
        Kitchen.Bin(At(2, 4.3f, 0.8f, 0f));
        Kitchen.Food("Tomato", At(2, -4f), InteractableType.COOKING_INGREDIENT, RecipeIngredients.TOMATO);
        Kitchen.Food("Bread", At(2, -3f), InteractableType.COOKING_INGREDIENT, RecipeIngredients.BREAD);
        Kitchen.Egg(At(2, -2f));
        Kitchen.Pasta(At(2, -1f));
        Kitchen.Food("Lettuce", At(2, 0f), InteractableType.COOKING_INGREDIENT, RecipeIngredients.LETTUCE);
        Kitchen.Food("Apple", At(2, 1f), InteractableType.FRUIT, RecipeIngredients.APPLE);
        Kitchen.Item("Cake", At(2, 2f), InteractableType.CAKE, typeof(InteractableCluster));

        // Each pyjama goes in room 3 through Outfit's room argument, at the same x offset as its
        // closet.
        Bedroom.Closet<ClosetDoor>("Closet", At(3, -3.5f, 1.5f, 1.5f), Outfit("FatherPijama", CharacterType.Adult_Male, OutfitType.PIJAMA1, -3.5f, 3));
        Bedroom.Closet<WardrobeDoors>("Wardrobe", At(3, -1.5f, 1.5f, 1.5f), Outfit("MotherPijama", CharacterType.Adult_Female, OutfitType.PIJAMA1, -1.5f, 3));
        Bedroom.Alarm(At(3, 0.5f, 2.5f, 1.5f));
        Bedroom.AlarmClock(At(3, 1.8f, 1.5f, 1.5f));
        Bedroom.WallDoor(At(3, 3.8f, 1.5f, 1.5f));
        Bedroom.Stars(At(3, 0f, 3.2f, 1.5f));
        Bedroom.KidsBed(At(3, -2.5f, 0.8f, 0f), true);
        // The tricycle's path starts at its own position and runs 2 units along x.
        Bedroom.Tricycle(At(3, 1f, 0.8f, 0f), At(3, 1f, 0.8f, 0f), At(3, 3f, 0.8f, 0f));
        Bedroom.Plush(At(3, -3.5f));
        Bedroom.Toy<Rocket>("Rocket", At(3, -2f));
        Bedroom.Toy<Truck>("Truck", At(3, -1f));

        // The nursery's pieces: the cradle, the baby's diaper bag and a second plush.
        Bedroom.Cradle(At(4, -1f, 0.8f, 0f));
        Bedroom.Diapers(At(4, 2f, 1f, 0f), baby);
        Bedroom.Plush(At(4, -3f));

        // Everything made through Bathroom goes into room 5's group whatever At gives, and these
        // positions all use room 5 anyway.
        Bathroom.Shower(At(5, 0f, 1f, 0.5f));
        Bathroom.Toilet(At(5, 3.3f, 0.8f, 1.5f));
        Bathroom.ToiletPaper(At(5, 4.2f, 1.8f, 1.5f));
        Bathroom.Sink(At(5, 1.5f, 2.5f, 1.5f));
        Bathroom.Soap(At(5, 2.3f, 2.5f, 1.5f));
        Bathroom.Plant(At(5, -4f, 2.5f, 1.5f));
        // Plain items through Bathroom.Item; only the towel and the roll carry extra scripts.
        Bathroom.Item("Towel", At(5, -4f), InteractableType.GENERIC, typeof(BathroomTowel));
        Bathroom.Item("Detergent", At(5, -3.2f), InteractableType.WASHINGMACHINE_DETERGENT);
        Bathroom.Item("Roll", At(5, -2.4f), InteractableType.PAPER_ROLL, typeof(InteractableDisposable));
        Bathroom.Tool<Bathroom_ToothBrush>("Toothbrush", At(5, -1.6f));
        Bathroom.BathBrush(At(5, -0.8f));
        Bathroom.Tool<BathSponge>("Sponge", At(5, 0f));
        Bathroom.Tool<BathroomMop>("Mop", At(5, 0.8f), InteractableType.BATHROOM_MOP);
        Bathroom.Tool<Broom_MoveOnDrag>("Broom", At(5, 1.6f));
        Bathroom.Tool<Parfum>("Perfume", At(5, 2.4f));
        // The scissors carry no sound script, while the dryer and shaver add theirs.
        Bathroom.Styler("Scissors", At(5, 3.2f, 0.7f, -1.5f), StyleType.Haircut);
        Bathroom.Styler("Dryer", At(5, 3.2f), StyleType.HairColor, typeof(HairDryer));
        Bathroom.Styler("Shaver", At(5, 4f), StyleType.Beard, typeof(Shaver));

        Garden.Orchard(At(6, 0f, 0.5f, -2f));
        Garden.BirdHouse(At(6, -3.5f, 2.8f, 1.5f));
        Garden.Tree(At(6, -1.5f, 2.8f, 1.5f));
        Garden.Gates(At(6, 0.8f, 2.5f, 1.5f));
        Garden.Fountain(At(6, 2.6f, 2.5f, 1.5f));
        Garden.Mailbox(At(6, 4f, 1.5f, 1.5f));
        Garden.Handcart(At(6, 4.2f, 0.8f, -3f));
    }

    /// <summary>A family member as the scene holds it: a character with its outfits, hair, beard and eyes.</summary>
    public static Character Member(string name, CharacterType type, Transform parent, Vector3 position)
    {
        Character character = Props.Character(name, type, parent, position);
        // Cats come back as Props made them, with no outfit.
        if (type == CharacterType.Cat) return character;
        CharacterOutfit outfit = character.gameObject.AddComponent<CharacterOutfit>();
        Transform view = character.GetComponent<Interactable>().View.transform;
        // One object each for the six outfits. Adult males get 12 beards and everyone else none;
        // every non-cat gets 24 haircuts and 3 eye colours.
        outfit.Dress1Outfit = Many("Dress1", view, 1);
        outfit.Dress2Outfit = Many("Dress2", view, 1);
        outfit.Pijama1Outfit = Many("Pijama1", view, 1);
        outfit.Pijama2Outfit = Many("Pijama2", view, 1);
        outfit.Shirt1Outfit = Many("Shirt1", view, 1);
        outfit.Shirt2Outfit = Many("Shirt2", view, 1);
        outfit.Beards = Many("Beard", view, type == CharacterType.Adult_Male ? 12 : 0);
        outfit.HairCuts = Many("HairCut", view, 24);
        outfit.EyeColors = Many("EyeColor", view, 3);
        // Wired only after all the lists are filled.
        Wire(outfit);
        return character;
    }

    /// <summary>A piece of clothing that dresses a character when dropped on its head.</summary>
    public static Clothes Outfit(string name, CharacterType type, OutfitType outfitType, float x, int room = 1)
    {
        // Placed in the room's group at x = 9.5 × room + x, y 1, z 1. For example, FatherPijama
        // with room 3 and x -3.5 lands at x = 25, in room 3.
        Interactable item = Props.Interactable(name, Room(room), new Vector3(RoomDistance * room + x, 1f, 1f));
        Clothes clothes = item.gameObject.AddComponent<Clothes>();
        clothes.characterType = type;
        clothes.outfitType = outfitType;
        clothes.interactable = item;
        // Wire runs after the character type, outfit type and interactable are set.
        return Wire(clothes);
    }
}

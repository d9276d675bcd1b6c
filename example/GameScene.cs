using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using static SceneBuilder;

/// <summary>The game scene as Unity would load it, built in parts that the tests reuse.</summary>
public static class GameScene
{
    public const float RoomDistance = 9.5f;
    static readonly string[] family = { "Father", "Mother", "Son", "Daughter", "Baby", "Cat" };
    static readonly CharacterType[] familyTypes =
        { CharacterType.Adult_Male, CharacterType.Adult_Female, CharacterType.Kid_Male, CharacterType.Kid_Female, CharacterType.Baby, CharacterType.Cat };

    /// <summary>Camera, scene sounds, the scene controller with its eight rooms and music, and the character dock.</summary>
    public static SceneController Stage()
    {
        Camera camera = Add<Camera>("Main Camera", null, RoomDistance, 2.5f, -9.7f);
        camera.tag = "MainCamera";
        camera.gameObject.AddComponent<BlurOptimized>().enabled = false;
        camera.gameObject.AddComponent<Physics2DRaycaster>();
        Wire(Add<SceneSound>("SceneSound"));
        SceneController scene = Add<SceneController>("SceneController");
        for (int i = 0; i < scene.RoomList.Length; i++)
        {
            RoomController room = Add<RoomController>("Room " + i, scene.transform, RoomDistance * i);
            room.RoomNumber = i;
            room.RoomView = Obj("RoomView", room.transform).transform;
            room.InteractablesGroup = Obj("Interactables", room.transform).transform;
            scene.RoomList[i] = room;
        }
        Add<BoxCollider>("Floor", scene.transform, RoomDistance * 3.5f, -0.1f, 0f).size = new Vector3(80f, 1f, 30f);
        scene.Musics = new[] { Clip("Music 1", 30f), Clip("Music 2", 30f), Clip("Music 3", 30f) };
        scene.Glow = Add<MeshRenderer>("Glow", scene.transform);
        CharacterSelectionDock dock = Add<CharacterSelectionDock>("CharacterSelectionDock", Obj("DockRoot", camera.transform, 0f, -2.9f, 5.5f).transform);
        dock.slider = Add<CharacterSelectionDockSlider>("Slider", dock.transform);
        dock.slider.selectionDock = dock;
        dock.slider.dockTransform = dock.transform;
        dock.slider.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.5f);
        dock.dockButton = dock.slider.transform;
        Wire(dock.slider);
        Wire(dock);
        scene.characterSelectionDock = dock;
        Wire(Add<EffectsController>("EffectsController"));
        foreach (GameObject pool in new[] { EffectsController.instance.TapParticles, EffectsController.instance.DustParticles, EffectsController.instance.SuccessParticles })
            for (int i = 0; i < 3; i++) Add<ParticleSystem>("Particle " + i, pool.transform);
        return scene;
    }

    /// <summary>The room a test or the example plays in (room 1, where the game starts).</summary>
    public static Transform Room(int number = 1)
    {
        return SceneController.instance.GetRoom(number).InteractablesGroup;
    }

    /// <summary>The whole game scene: the stage, the game's user interface, the day/night selector, the family,
    /// the sofa, the cat bed, the house door and the in-game introduction.</summary>
    public static void Build()
    {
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
        Wire(ui, "Introduction");

        Transform camera = Camera.main.transform;
        AmbientLight light = Wire(Add<AmbientLight>("AmbientLight"));
        light.glow.AddComponent<MeshRenderer>();
        AmbientLightSelection selector = Wire(Add<AmbientLightSelection>("AmbientLightSelection", camera, 0f, 0f, 5.5f), "ambientLight");
        selector.ambientLight = light;

        Transform room = scene.GetRoom(1).transform;
        GameObject director = Obj("GameDelegate");
        Introduction introduction = director.AddComponent<Introduction>();
        introduction.charactersGroup = Obj("Characters", room).transform;
        for (int i = 0; i < family.Length; i++) Member(family[i], familyTypes[i], introduction.charactersGroup, new Vector3(RoomDistance + i - 2.5f, 1f, 1f));
        introduction.sofa = Props.Seat("Sofa", room, new Vector3(RoomDistance - 2f, 1f, 1.5f));
        introduction.catBed = Props.Seat("CatBed", room, new Vector3(RoomDistance + 2.5f, 0.8f, 1.5f));
        introduction.catBed.CharacterType = CharacterType.Cat;
        introduction.houseDoor = Obj("HouseDoor", room, 2.4f).transform;
        introduction.camera = camera;
        introduction.dockSlider = scene.characterSelectionDock.slider;
        introduction.FatherShirt2 = Outfit("FatherShirt2", CharacterType.Adult_Male, OutfitType.SHIRT2, -3.5f);
        introduction.MotherDress2 = Outfit("MotherDress2", CharacterType.Adult_Female, OutfitType.DRESS2, -3f);
        introduction.SonShirt2 = Outfit("SonShirt2", CharacterType.Kid_Male, OutfitType.SHIRT2, 3f);
        introduction.DaugtherDress2 = Outfit("DaugtherDress2", CharacterType.Kid_Female, OutfitType.DRESS2, 3.5f);
        ui.Introduction = introduction;

        GameDelegate game = director.AddComponent<GameDelegate>();
        game.CharacterSelectionDock = scene.characterSelectionDock;
        game.ambientLightSelection = selector;
        game.GameTitle = title;
        game.mainCamera = camera.GetComponent<BlurOptimized>();
        game.touchRaycaster = camera.GetComponent<Physics2DRaycaster>();
    }

    /// <summary>A family member as the scene holds it: a character with its outfits, hair, beard and eyes.</summary>
    public static Character Member(string name, CharacterType type, Transform parent, Vector3 position)
    {
        Character character = Props.Character(name, type, parent, position);
        if (type == CharacterType.Cat) return character;
        CharacterOutfit outfit = character.gameObject.AddComponent<CharacterOutfit>();
        Transform view = character.GetComponent<Interactable>().View.transform;
        outfit.Dress1Outfit = Many("Dress1", view, 1);
        outfit.Dress2Outfit = Many("Dress2", view, 1);
        outfit.Pijama1Outfit = Many("Pijama1", view, 1);
        outfit.Pijama2Outfit = Many("Pijama2", view, 1);
        outfit.Shirt1Outfit = Many("Shirt1", view, 1);
        outfit.Shirt2Outfit = Many("Shirt2", view, 1);
        outfit.Beards = Many("Beard", view, 12);
        outfit.HairCuts = Many("HairCut", view, 24);
        outfit.EyeColors = Many("EyeColor", view, 3);
        Wire(outfit);
        return character;
    }

    /// <summary>A piece of clothing that dresses a character when dropped on its head.</summary>
    public static Clothes Outfit(string name, CharacterType type, OutfitType outfitType, float x)
    {
        Interactable item = Props.Interactable(name, Room(), new Vector3(RoomDistance + x, 1f, 1f));
        Clothes clothes = item.gameObject.AddComponent<Clothes>();
        clothes.characterType = type;
        clothes.outfitType = outfitType;
        clothes.interactable = item;
        return Wire(clothes);
    }
}

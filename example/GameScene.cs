using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.ImageEffects;
using static SceneBuilder;

/// <summary>The game scene as Unity would load it, built in parts that the tests reuse.</summary>
public static class GameScene
{
    public const float RoomDistance = 9.5f;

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
        CharacterSelectionDock dock = Add<CharacterSelectionDock>("CharacterSelectionDock", camera.transform, 0f, -1.5f, 5.5f);
        dock.slider = Add<CharacterSelectionDockSlider>("Slider", dock.transform);
        dock.slider.selectionDock = dock;
        Wire(dock.slider);
        Wire(dock);
        scene.characterSelectionDock = dock;
        return scene;
    }

    /// <summary>The room a test or the example plays in (room 1, where the game starts).</summary>
    public static Transform Room(int number = 1)
    {
        return SceneController.instance.GetRoom(number).InteractablesGroup;
    }
}

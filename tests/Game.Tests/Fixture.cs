using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh engine, with its PlayerPrefs in a folder of its own.</summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        // DeleteAll below empties this one shared folder, which is why parallel test runs are
        // disabled above.
        PlayerPrefs.folder = Path.Combine(Path.GetTempPath(), "game-tests-prefs");
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Application.platform = RuntimePlatform.Android;
        Application.quitRequested = false;
        UnityEngine.Purchasing.FakeStore.ForgetSales();
        // Each test is a fresh launch of the app: the store connection StoreKit keeps in static fields goes with the process.
        foreach (FieldInfo f in typeof(ZenraNia.StoreKit).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) f.SetValue(null, null);
    }

    public void Dispose()
    {
        // Errors are copied before Reset and asserted after it, so the engine is reset even when
        // logged errors fail the test.
        var errors = Engine.errors.ToArray();
        Engine.Reset();
        Assert.Empty(errors);
    }
}

/// <summary>A test on the game's stage (camera, sounds, rooms) with the boot scene's kits, in the Playing state.</summary>
public abstract class StageTest : GameTest
{
    protected StageTest()
    {
        BootScene.Build();
        Object.Destroy(GameManager.instance.calviLioIntro);
        Engine.Build(() => GameScene.Stage());
        GameManager.instance.SetGameState(GameState.Playing);
        // One step lets the stage objects start with the state already set to Playing.
        Engine.Step();
    }

    /// <summary>A player drops an item on a target: the finger goes where the dragged item shows over the target.</summary>
    protected static void DropOn(Component item, Component target)
    {
        Play.DragAndDrop(item.transform.position, Play.Below(target.transform.position));
        Engine.Run(0.4f);
    }

    /// <summary>Builds objects as a scene holds them and lets them start.</summary>
    protected static T Scene<T>(System.Func<T> build)
    {
        // built is assigned inside the callback Engine.Build runs; it stays default if that
        // callback never runs.
        T built = default(T);
        Engine.Build(() => built = build());
        Engine.Step();
        return built;
    }
}

/// <summary>A stage test played in another room: the camera has moved there, and At places things from its centre.</summary>
public abstract class RoomTest : StageTest
{
    readonly float centre;

    protected RoomTest(int room)
    {
        // ChangeRoom takes an offset, so the current number is subtracted: from room 1 to room 3
        // it moves by 2.
        SceneController.instance.ChangeRoom(room - SceneController.instance.GetActualRoomNumber());
        // 1.2 s lets the room change finish before the test body runs.
        Engine.Run(1.2f);
        // The centre is RoomDistance times the room number, so room 3 is centred at three
        // RoomDistances.
        centre = GameScene.RoomDistance * room;
    }

    protected Vector3 At(float dx, float y = 1f, float z = 0f) { return new Vector3(centre + dx, y, z); }
}

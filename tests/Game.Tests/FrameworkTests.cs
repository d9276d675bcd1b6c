using System.Linq;
using UnityEngine;
using Xunit;

public class FrameworkTests : GameTest
{
    public FrameworkTests()
    {
        BootScene.Build();
        Engine.Build(() => GameScene.Stage());
        GameManager.instance.SetGameState(GameState.Playing);
        Engine.Step();
    }

    static Interactable Item(float x, float y = 1f)
    {
        Interactable item = null;
        Engine.Build(() => item = Props.Interactable("Cup", GameScene.Room(), new Vector3(x, y, 0f)));
        return item;
    }

    [Fact]
    public void DraggedItemFollowsThePointerPlaysItsClipsAndFallsWhenReleased()
    {
        Interactable cup = Item(9.5f);
        Engine.Run(1f);
        Vector3 rest = cup.transform.position;
        Vector3 target = new Vector3(11f, 2.5f, 0f);

        Play.Drag(rest, target);
        Engine.Run(0.5f);

        Assert.True(cup.DragAndDrop.IsDragging);
        Assert.InRange(Play.Screen(cup.transform.position).x, Play.Screen(target).x - 40f, Play.Screen(target).x + 40f);
        Assert.Contains(SceneSound.instance.OnDrag, AudioSource.played);

        UnityEngine.EventSystems.EventSystem.Release();
        float heightAtRelease = cup.transform.position.y;
        Engine.Run(2f);
        Assert.Contains(SceneSound.instance.OnDrop, AudioSource.played);
        Assert.True(cup.transform.position.y < heightAtRelease - 0.5f);
    }
}

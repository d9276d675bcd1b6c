/*
 * Checks that SetGameState on a freshly built boot scene records the new state on the shared
 * GameManager instance and fires gameStateChanged exactly once.
 */
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void SetGameStateStoresTheStateAndReachesItsListeners()
    {
        GameManager manager = BootScene.Build();
        int calls = 0;
        manager.gameStateChanged += () => calls++;

        manager.SetGameState(GameState.Paused);

        Assert.Equal(GameState.Paused, GameManager.instance.gameState);
        Assert.Equal(1, calls);
    }
}

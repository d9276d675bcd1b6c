using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>The host: registers the scenes, loads the boot scene and runs the frame loop as a player would play.</summary>
public static class Program
{
    public static void Main()
    {
        Debug.Console = Console.WriteLine;
        Engine.Reset();
        SceneManager.Register("Boot", () => BootScene.Build());
        GameManager manager = BootScene.Build();
        manager.gameStateChanged += () => Console.WriteLine("Game state: " + manager.gameState);
        Engine.Run(8f);
    }
}

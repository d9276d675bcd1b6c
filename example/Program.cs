/*
 * Plays the game with no player: it registers the boot and game scenes and loads the boot one. It
 * then advances the engine in timed runs, sends taps to the UI and the EventSystem, and prints
 * what changes.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>The host: registers the scenes, loads the boot scene and runs the frame loop as a player would play.</summary>
public static class Program
{
    /// <summary>What Unity does at launch: the scenes of the build, then the boot scene.</summary>
    public static GameManager Start()
    {
        SceneManager.Register("Boot", () => BootScene.Build());
        SceneManager.Register(BootScene.GameSceneName, GameScene.Build);
        SceneManager.LoadScene("Boot");
        // GameManager.instance is read once LoadScene returns, so loading Boot must have set it.
        return GameManager.instance;
    }

    public static void Main()
    {
        Debug.Console = Console.WriteLine;
        Engine.Reset();
        GameManager manager = Start();
        // From here on, every game state change is printed.
        manager.gameStateChanged += () => Console.WriteLine("Game state: " + manager.gameState);
        Engine.Run(7f);
        Console.WriteLine("Player taps Play");
        GameUIManager.instance.OnTapOnPlayButton();
        Engine.Run(12f);
        Console.WriteLine("Player taps the right arrow");
        // The argument 1 is the right arrow.
        GameUIManager.instance.OnTapChangeRoomButton(1);
        Engine.Run(2f);
        Console.WriteLine("Room " + SceneController.instance.GetActualRoomNumber() + ", camera at " + Camera.main.transform.position);

        KitchenTap tap = UnityEngine.Object.FindObjectOfType<KitchenTap>();
        Console.WriteLine("Player taps the kitchen tap");
        // A tap is a press at the tap's screen point, one engine step, then a release.
        EventSystem.Press(Camera.main.WorldToScreenPoint(tap.transform.position));
        Engine.Step();
        EventSystem.Release();
        // Half a second passes before the water flag and the room's audio clip names are read.
        Engine.Run(0.5f);
        Console.WriteLine("Kitchen tap: water running " + tap.IsRunningWater + ", room sounds: " +
                          string.Join(", ", SceneController.instance.GetActualRoom().RoomAudioSources.Select(s => s.clip.name)));
    }
}

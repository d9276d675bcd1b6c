using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh engine, with its PlayerPrefs in a folder of its own.</summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        PlayerPrefs.folder = Path.Combine(Path.GetTempPath(), "game-tests-prefs");
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Application.platform = RuntimePlatform.Android;
    }

    public void Dispose() { Engine.Reset(); }
}

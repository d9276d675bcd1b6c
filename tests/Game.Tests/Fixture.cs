using System;
using System.IO;
using System.Reflection;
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
        Application.quitRequested = false;
        // Each test is a fresh launch of the app: the store connection StoreKit keeps in static fields goes with the process.
        foreach (FieldInfo f in typeof(ZenraNia.StoreKit).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) f.SetValue(null, null);
    }

    public void Dispose() { Engine.Reset(); }
}

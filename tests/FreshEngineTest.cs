using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Base of tests that run the game's own classes on the engine stand-in: a fresh engine and an
/// empty prefs file for every test.
/// </summary>
public abstract class FreshEngineTest : IDisposable
{
    static readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".prefs");

    protected FreshEngineTest()
    {
        Environment.SetEnvironmentVariable("GAME_PREFS", PrefsPath);
        File.Delete(PrefsPath);
        EngineHost.Reset();
    }

    public virtual void Dispose()
    {
        EngineHost.Reset();
        File.Delete(PrefsPath);
    }

    protected static T Make<T>() where T : Component
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base of tests that play the game through the host, as a player would: a fresh prefs file, the
/// server stand-in, and settings put back after the test.
/// </summary>
public abstract class HostTest : IDisposable
{
    protected readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "game-host-tests-" + Environment.ProcessId + ".prefs");
    protected readonly GameHost Game;
    readonly Dictionary<string, string> savedEnv = new Dictionary<string, string>();

    protected HostTest()
    {
        File.Delete(PrefsPath);
        LocalHour(11); // outside the hot-time reward's hours, so no reward message covers Home
        Game = new GameHost(PrefsPath);
    }

    /// <summary>Puts the local clock at the given hour of the day (the game reads DateTime.Now).</summary>
    protected void LocalHour(int hour)
    {
        int o = ((hour - DateTime.UtcNow.Hour) % 24 + 24) % 24;
        if (o > 14) o -= 24;
        Env("TZ", o >= 0 ? "Etc/GMT-" + o : "Etc/GMT+" + -o);
        TimeZoneInfo.ClearCachedData();
        if (DateTime.Now.Hour != hour) throw new InvalidOperationException("local hour " + DateTime.Now.Hour);
    }

    protected GameServer.Server Server { get { return Game.Server; } }

    /// <summary>Sets an environment setting for this test only.</summary>
    protected void Env(string name, string value)
    {
        if (!savedEnv.ContainsKey(name)) savedEnv[name] = Environment.GetEnvironmentVariable(name);
        Environment.SetEnvironmentVariable(name, value);
    }

    /// <summary>Runs the commands in order and returns the last screen.</summary>
    protected string Do(params string[] commands)
    {
        string screen = Game.Screen();
        foreach (string c in commands) screen = Game.Command(c);
        return screen;
    }

    protected bool Shows(string text) { return Game.Texts.Any(t => t.Contains(text)); }

    protected static string Text(int index) { return LocalizeManager.GetText(index); }

    /// <summary>The game started and past the first-start nickname popup, on Home.</summary>
    protected void StartedPastNickname()
    {
        Game.Start();
        if (GameObject.Find("NicknameInput")) Do("type NicknameInput Kim", "click NicknameOK");
    }

    public virtual void Dispose()
    {
        Game.Dispose();
        foreach (var e in savedEnv) Environment.SetEnvironmentVariable(e.Key, e.Value);
        File.Delete(PrefsPath);
        TimeZoneInfo.ClearCachedData();
    }
}

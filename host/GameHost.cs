using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host as a library: Program.Main and the tests start the game with it, press what a player
/// presses (Command) and read the screen (Scene, Texts). One game per process at a time.
/// </summary>
public sealed class GameHost : IDisposable
{
    /// <summary>The server stand-in this host started, or null when given a server address.</summary>
    public GameServer.Server Server { get; private set; }

    /// <summary>True after the quit command or Application.Quit.</summary>
    public bool Ended { get; private set; }

    public GameHost(string prefsPath = null, string serverUrl = null)
    {
        if (prefsPath != null) Environment.SetEnvironmentVariable("GAME_PREFS", prefsPath);
        if (serverUrl == null)
        {
            Server = new GameServer.Server();
            Server.Start();
            serverUrl = Server.Url;
        }
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", serverUrl);
        Scenes.Register();
        EngineHost.Reset();
        ResetStatics();
        SdkStandIns.Reset();
    }

    /// <summary>Game seconds run after each command, so its results show (a 0.2 s scene change too).</summary>
    public float Settle = 0.25f;

    public string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>The texts of the active Text components, in creation order, empty ones skipped.</summary>
    public IEnumerable<string> Texts
    {
        get
        {
            return EngineHost.AllObjects.Where(go => go.activeInHierarchy)
                .Select(go => go.GetComponent<Text>())
                .Where(t => t != null && t.enabled && !string.IsNullOrEmpty(t.text))
                .Select(t => t.text.Replace("\n", " "))
                .ToList();
        }
    }

    /// <summary>"[Scene]" and then the active texts, one a line.</summary>
    public string Screen()
    {
        var sb = new StringBuilder("[" + Scene + "]\n");
        foreach (var t in Texts) sb.Append(t).Append('\n');
        return sb.ToString();
    }

    /// <summary>Logo, the managers, the version check, then Home (or Check).</summary>
    public void Start()
    {
        SceneManager.LoadScene("Logo");
        EngineHost.Frame();
        EngineHost.RunUntil(() => Scene != "Logo", 10f);
        EngineHost.Run(0.5f);
    }

    /// <summary>Runs one typed command, then a few frames; returns what it printed and the screen.</summary>
    public string Command(string line)
    {
        var w = (line ?? "").Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return Screen();
        string rest = w.Length > 1 ? w[1].Trim() : "";
        string said = null;
        try
        {
            switch (w[0].ToLowerInvariant())
            {
                case "o": said = Click("O"); break;
                case "x": said = Click("X"); break;
                case "left": said = Click("Left"); break;
                case "right": said = Click("Right"); break;
                case "l": said = Click("LeftBtn"); break;
                case "r": said = Click("RightBtn"); break;
                case "click": said = Click(rest); break;
                case "esc":
                    EngineHost.PressKey(KeyCode.Escape);
                    EngineHost.Frame();
                    EngineHost.Frame();
                    break;
                case "type":
                    var nt = rest.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
                    said = nt.Length == 0 ? "type NAME TEXT" : Type(nt[0], nt.Length > 1 ? nt[1] : "");
                    break;
                case "send":
                    var om = rest.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
                    var target = om.Length > 1 ? GameObject.Find(om[0]) : null;
                    if (target == null) said = "no active object " + (om.Length > 0 ? om[0] : "");
                    else if (om.Length > 2) target.SendMessage(om[1], om[2]);
                    else target.SendMessage(om[1]);
                    break;
                case "wait": EngineHost.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "load": SceneManager.LoadScene(rest); EngineHost.Frame(); break;
                case "pause": EngineHost.Pause(true); break;
                case "resume": EngineHost.Pause(false); break;
                case "quit": Ended = true; return "";
                default: said = "unknown command: " + w[0]; break;
            }
            EngineHost.Run(Settle);
        }
        catch (Exception e)
        {
            said = "error: " + e.Message;
            Console.Error.WriteLine(e);
        }
        if (EngineHost.QuitRequested) Ended = true;
        return (said != null ? said + "\n" : "") + Screen();
    }

    static IEnumerable<T> Active<T>(string name)
    {
        return EngineHost.AllObjects.Where(go => go.name == name && go.activeInHierarchy)
            .Select(go => go.GetComponent<T>()).Where(c => c != null);
    }

    // A finger tap on the active Button named so, if it can be pressed.
    static string Click(string name)
    {
        var b = Active<Button>(name).FirstOrDefault();
        if (b == null) return "no active button " + name;
        if (!b.interactable || !b.enabled) return name + " can't be pressed";
        ExecuteEvents.Tap(b.gameObject);
        return null;
    }

    // Typing into the active InputField named so, then leaving it.
    static string Type(string name, string text)
    {
        var input = Active<InputField>(name).FirstOrDefault();
        if (input == null) return "no active input field " + name;
        input.text = text;
        input.onEndEdit.Invoke(text);
        return null;
    }

    // The game's mutable statics (singletons, TempDatas, StaticData, ...) back to the values they had
    // before the first game of this process, so each new game starts as a fresh start of the app.
    static List<KeyValuePair<FieldInfo, object>> firstStatics;

    static void ResetStatics()
    {
        bool first = firstStatics == null;
        if (first)
            firstStatics = typeof(DataManager).Assembly.GetTypes()
                .Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly)
                .Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null))).ToList();
        else
            foreach (var s in firstStatics) s.Key.SetValue(null, s.Value);
    }

    public void Dispose()
    {
        EngineHost.Reset();
        if (Server != null) Server.Dispose();
        Server = null;
    }
}

// The host's part of Unity: starts the game at a scene, runs its frames and hands it the player's
// touches, keys and taps, one command a line from standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using FairyGUI;
using UnityEngine;

public static class Program
{
    public static string FirstScene = "Game/MainScene/MainScene";
    public static bool Started;

    public static void Main(string[] args)
    {
        if (args.Length > 0)
            FirstScene = args[0];
        Scenes.Register();
        string line;
        while (!Host.HasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // As in Unity, an exception in the game's code is logged and the game goes on.
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    /// <summary>Runs one command; the game starts with the first that is not a setting of the app or of PlayerPrefs.</summary>
    public static void Execute(string line)
    {
        string[] words = line.Trim().Split(' ');
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "":
                return;
            case "video":
                AndroidApp.VideoReady = arg == "ready";
                return;
            case "icons":
                AndroidApp.IconUrls = Enumerable.Range(0, int.Parse(arg)).Select(i => "app://icons/" + i + ".png").ToList();
                return;
            case "prefs":
                if (words.Length > 2)
                    PlayerPrefs.SetString(arg, words[2]);
                else
                    foreach (var pair in PlayerPrefs.All())
                        Console.WriteLine(pair.Key + " = " + pair.Value);
                return;
        }
        if (!Started)
        {
            Started = true;
            Host.Start(FirstScene);
        }
        switch (words[0])
        {
            case "wait":
                Host.Run(Number(arg));
                break;
            case "touch":
                Host.Touch(Number(arg), Number(words[2]));
                Host.Frame();
                break;
            case "move":
                Host.Move(Number(arg), Number(words[2]));
                Host.Frame();
                break;
            case "release":
                Host.Release();
                Host.Frame();
                break;
            case "key":
                Host.Key(arg == "escape" ? KeyCode.Escape : KeyCode.None);
                Host.Frame();
                break;
            case "click":
                Click(arg);
                break;
            case "hit":
                GameObject other = GameObject.Find(arg);
                if (other == null || other.GetComponent<Collider>() == null)
                    Console.WriteLine("no object " + arg + " with a collider");
                else
                    Host.Trigger(UnityEngine.Object.FindObjectOfType<TriggerBall>().gameObject, other.GetComponent<Collider>());
                break;
            case "send":
                Host.SendMessage(arg, words[2], words.Length > 3 ? words[3] : "");
                break;
            case "ui":
                Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                Console.Write(GRoot.inst.Print());
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>A tap on a shown object: VIEW/CHILD/..., where a list's items are named by their index.</summary>
    static void Click(string path)
    {
        GObject target = Shown(path);
        if (target == null)
        {
            Console.WriteLine("nothing shown at " + path);
            return;
        }
        target.onTouchBegin.Call();
        target.onClick.Call();
    }

    /// <summary>The object at VIEW/CHILD/... if it is shown, the topmost view of that name first.</summary>
    public static GObject Shown(string path)
    {
        string[] parts = path.Split('/');
        GObject target = null;
        for (int i = GRoot.inst.numChildren - 1; i >= 0 && target == null; i--)
        {
            GObject view = GRoot.inst.GetChildAt(i);
            if (view.name == parts[0] && view.shown)
                target = view;
        }
        foreach (string part in parts.Skip(1))
            target = target?.asCom?.GetChild(part);
        return target != null && target.shown ? target : null;
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}

using System;
using FairyGUI;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh in this process, as a new start of the player does, and plays it through the
/// example's commands.
/// </summary>
static class Play
{
    public static void Fresh(string scene = "Game/MainScene/MainScene")
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        EventManager.GetInstance.RemoveAllEvent();
        ADManager.Dispose();
        UIManager.adArr.Clear();
        UIManager.beginGame = false;
        MoveScript.canRevive = true;
        AdCallBack.hasInit = false;
        PayManager.heng = 640;
        PayManager.shu = 1136;
        PayManager.PlaqueAd = "game_fail";
        Scenes.Register();
        Program.FirstScene = scene;
        Program.Started = false;
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Program.Execute(command);
    }

    /// <summary>From the menu into SaveBall's first screen, after the commands that set the start.</summary>
    public static void SaveBall(params string[] setup)
    {
        Fresh();
        Run(setup);
        Run("wait 1.5", "click MainUi/n1");
        Until(() => Shown("MainUI") != null);
    }

    /// <summary>SaveBall with the level begun by a tap.</summary>
    public static void Playing(params string[] setup)
    {
        SaveBall(setup);
        Run("touch 320 600", "release");
        Until(() => Shown("FightUI") != null);
    }

    /// <summary>Runs frames until the condition holds; fails after a minute of the game.</summary>
    public static void Until(Func<bool> condition)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < 3600, "the game never got there");
            Host.Frame();
        }
    }

    public static GObject Shown(string path)
    {
        return Program.Shown(path);
    }

    public static string Text(string path)
    {
        return Shown(path)?.text;
    }

    public static Transform Find(string name)
    {
        return GameObject.Find(name).transform;
    }

    public static bool Called(string call)
    {
        return AndroidApp.Calls.Contains(call);
    }
}

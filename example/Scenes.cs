// The part of Unity's scene files: what each scene of the game holds, built when the scene loads.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Register hands the host a build order and a lookup from scene name to builder; each builder only
/// creates the scene's GameObjects and components, with no scene file behind them.
/// </summary>
public static class Scenes
{
    const string MainScene = "Game/MainScene/MainScene";
    const string StartScene = "Game/SaveBall/Scenes/StartScene";
    const string LevelPath = "Game/SaveBall/Scenes/Level";
    /// <summary>The other games of the menu: only their scene names are known here, so they load empty.</summary>
    static readonly string[] OtherGames =
    {
        "Game/RollBall/_SnowBallio/Scenes/Main", "Game/JumpBall/Scenes/MainScene", "Game/FallBall/Game/Scenes/Menu",
        "Game/HitBall/Scenes/MainScene", "Game/HoleBall/Scenes/Start", "Game/PianoGame/Scenes/ScenesManager",
    };

    /// <summary>Build order: MainScene, SaveBall's StartScene, then Level1, Level2, ...</summary>
    public static void Register()
    {
        // Index 0 gives MainScene, 1 gives StartScene, and any n above 1 gives Level(n-1), so
        // index 3 names ".../Level2"; a negative index gives null, and there is no upper bound.
        Host.BuildOrder = index => index == 0 ? MainScene : index == 1 ? StartScene : index > 1 ? LevelPath + (index - 1) : null;
        Host.Scenes = Find;
    }

    static Action Find(string name)
    {
        // Each scene is found by its full path or by its short name, so "MainScene" and
        // "Game/MainScene/MainScene" build the same objects.
        if (name == MainScene || name == "MainScene")
            return BuildMainScene;
        if (name == StartScene || name == "StartScene")
            return BuildStartScene;
        // Group 2 holds the level's digits, so "Level12" and ".../Level12" both give level 12,
        // while "Level" with no digits gives no match.
        Match level = Regex.Match(name, "^(" + LevelPath + "|Level)([0-9]+)$");
        // The digits are parsed only when the returned action runs, so a number too large for int
        // throws then, not during the lookup.
        if (level.Success)
            return () => BuildLevel(int.Parse(level.Groups[2].Value));
        // A name of another game gives an action that builds nothing; any name not matched at all
        // gives null.
        return Array.IndexOf(OtherGames, name) >= 0 ? () => { } : (Action)null;
    }

    static void BuildMainScene()
    {
        new GameObject("MainSceneUI").AddComponent<MainSceneUI>();
        new GameObject("ADManager").AddComponent<ADManager>();
        new GameObject("AdCallBack").AddComponent<AdCallBack>();
    }

    static void BuildStartScene()
    {
        new GameObject("ADManager").AddComponent<ADManager>();
        new GameObject("UIManager").AddComponent<UIManager>();
    }

    /// <summary>The road from Start to Finish, with a colour pick-up, obstacles and an enemy on it.</summary>
    static void BuildLevel(int n)
    {
        GameObject level = new GameObject("Level" + n);
        // The level's parts lie along z: Start at -21.7 (where Player starts), LevelNo at -15, the
        // colour pick-up at -5, obstacles at 5 and 15, the enemy at 25 and Finish at 40.
        Add(level, "Platfrom", 0).AddComponent<MeshRenderer>();
        Add(level, "Start", -21.7f);
        Add(level, "Finish", 40).AddComponent<Collider>();
        Add(level, "LevelNo", -15).AddComponent<TextMesh>();
        Add(level, "color1", -5).AddComponent<Collider>();
        Obstacle(level, "Obstacle1", "color1", 5);
        Obstacle(level, "Obstacle2", "color2", 15);
        Obstacle(level, "Enemy", "Enemy", 25);

        // Camera Parent and Player have no parent, so they sit at the scene's root; the camera
        // starts 10.87 behind the player (-32.57 against -21.7).
        GameObject cameraParent = Add(null, "Camera Parent", -32.57f);
        GameObject camera = Add(cameraParent, "Main Camera", 0);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<Animator>().enabled = false;

        GameObject player = Add(null, "Player", -21.7f);
        GameObject sphere = Add(player, "Sphere", 0);
        sphere.AddComponent<Collider>();
        // Sphere holds both the Collider and the TriggerBall, so the object the host triggers as
        // the ball is the one that also collides.
        sphere.AddComponent<TriggerBall>();
        GameObject posui = Add(sphere, "posui", 0);
        posui.AddComponent<Animation>();
        for (int i = 1; i <= 3; i++)
            Add(posui, "part" + i, 0).AddComponent<MeshRenderer>();
        // The name keeps its trailing space, so a lookup by name must include it.
        Add(sphere, "Trails ", 0);
        player.AddComponent<MoveScript>();
    }

    static void Obstacle(GameObject level, string name, string tag, float z)
    {
        GameObject obstacle = Add(level, name, z);
        obstacle.tag = tag;
        obstacle.AddComponent<Collider>();
    }

    /// <summary>
    /// With a null parent the object stays at the scene's root; z is set after SetParent, so it is
    /// measured from the parent, and a child added at 0 sits where its parent is.
    /// </summary>
    static GameObject Add(GameObject parent, string name, float z)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(0, 0, z);
        return go;
    }
}

/*
 * Plays the back key in SaveBall in two cases. When StartScene is the first scene, escape shows
 * ExitUI and freezes time. Cancel resumes the game, and exit asks the Android app to quit. When
 * SaveBall is entered from the menu, escape shows ExitUI2 and exit leads back to MainScene. A
 * further fact checks the dialog's layout for an 800 x 1600 screen.
 */
using UnityEngine;
using Xunit;

public class ExitTests
{
    /// <summary>
    /// The camera is looked up again at each use, so its depth reflects the current dialog state.
    /// </summary>
    static Camera StageCamera { get { return GameObject.Find("Stage Camera").GetComponent<Camera>(); } }

    [Fact]
    public void BackKeyInAOneGameBuildAsksToQuitTheApp()
    {
        // With SaveBall as the first scene and SceneIndex 1, MainUI shows without a back button.
        Play.Fresh("Game/SaveBall/Scenes/StartScene");
        Play.Run("prefs SceneIndex 1", "wait 0.5");
        Assert.NotNull(Play.Shown("MainUI"));
        Assert.Null(Play.Shown("MainUI/backBtn"));
        // The tap starts the level, so the player is moving when escape is pressed.
        Play.Run("touch 320 600", "release", "wait 0.5", "key escape");
        Assert.NotNull(Play.Shown("ExitUI"));
        // A timeScale of 0 holds the player still: its z after one more second equals the z before
        // it.
        Assert.Equal(0, Time.timeScale);
        float z = Play.Find("Player").position.z;
        Play.Run("wait 1");
        Assert.Equal(z, Play.Find("Player").position.z);

        Play.Run("click ExitUI/cancelBtn", "wait 0.5");
        Assert.Null(Play.Shown("ExitUI"));
        // Cancel puts both the stage camera depth and timeScale back to 1, and the player moves
        // on.
        Assert.Equal((1f, 1f), (StageCamera.depth, Time.timeScale));
        Assert.True(Play.Find("Player").position.z > z);

        Play.Run("key escape");
        Assert.NotNull(Play.Shown("ExitUI"));
        Play.Run("click ExitUI/exitBtn");
        Assert.Equal("ApplicationExit()", AndroidApp.Calls[AndroidApp.Calls.Count - 1]);
        Assert.True(Host.HasQuit);
    }

    [Fact]
    public void ExitDialogTakesThe800x1600Layout()
    {
        Play.Fresh("Game/SaveBall/Scenes/StartScene");
        // The screen size is set before escape, so the dialog is laid out for 800 x 1600. The test
        // expects these positions and scale, and camera depth 10.
        PayManager.heng = 800;
        PayManager.shu = 1600;
        Play.Run("prefs SceneIndex 1", "wait 0.5", "key escape");
        Assert.Equal((132f, 810f, 1.2f), (Play.Shown("ExitUI/exitBtn").x, Play.Shown("ExitUI/exitBtn").y, Play.Shown("ExitUI/exitBtn").scaleX));
        Assert.Equal((427f, 105f, 548f), (Play.Shown("ExitUI/cancelBtn").x, Play.Shown("ExitUI/n5").x, Play.Shown("ExitUI/n5").y));
        Assert.Equal(10, StageCamera.depth);
    }

    [Fact]
    public void BackKeyFromTheMenuGoesBackToIt()
    {
        Play.Playing();
        Play.Run("key escape");
        Assert.NotNull(Play.Shown("ExitUI2"));
        Assert.Equal(0, Time.timeScale);
        Play.Run("click ExitUI2/cancelBtn");
        Assert.Null(Play.Shown("ExitUI2"));
        Assert.Equal(1, Time.timeScale);

        // Exit from ExitUI2 leaves timeScale at 1 and reports the level's finish. After 1.5 s the
        // menu scene is back, and the game's UIManager is gone.
        Play.Run("key escape", "click ExitUI2/exitBtn");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Play.Called("finishLevel(shqq, )"));
        Play.Run("wait 1.5");
        Assert.Equal("MainScene", Host.ActiveScene);
        Assert.NotNull(Play.Shown("MainUi/n1"));
        Assert.Null(UnityEngine.Object.FindObjectOfType<UIManager>());
    }
}

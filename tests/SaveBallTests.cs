/*
 * Plays SaveBall through the Play helpers, from the start screen to the end of a level. A tap
 * above a button band starts the level, and a drag steers the ball within fixed bounds. Finishing
 * shows success, and the colour picked up decides which obstacles kill. Death offers a revive
 * video once a life, then counts down to the fail screen. Each result saves the level's best
 * progress, and the level number moves on after a success. Progress reads the ball's world z.
 */
using System;
using FairyGUI;
using UnityEngine;
using Xunit;

public class SaveBallTests
{
    /// <summary>
    /// Drag moves this child of Player, so its local coordinates are checked.
    /// </summary>
    static Transform Ball { get { return Play.Find("Player/Sphere"); } }

    static int Progress()
    {
        // z runs from the start at -21.7 across 61.7 units. For example, z = 9.15 gives 30.85 /
        // 61.7 × 100 = 50, and the int cast truncates any fraction.
        return (int)((Ball.position.z + 21.7f) / 61.7f * 100);
    }

    [Fact]
    public void StartSceneShowsMainUIAndLoadsTheSavedLevel()
    {
        // Level 3 saved gives scene Level3, the banner and level_fail_mfzs in adArr. Entered from
        // the menu, MainUI also has its back button.
        Play.SaveBall("video ready", "prefs Level 3");
        Assert.False(Play.Shown("MainUI") == null);
        Assert.Equal("Level3", Host.ActiveScene);
        Assert.True(Play.Called("openAndroidBanner()"));
        Assert.Contains("level_fail_mfzs", UIManager.adArr);
        Assert.NotNull(Play.Shown("MainUI/backBtn"));
        // One more frame passes before the label in the scene is read.
        Host.Frame();
        Assert.Equal("关卡3", Play.Find("LevelNo").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void MainUIComesAQuarterSecondAfterTheStart()
    {
        Play.Fresh();
        Play.Run("wait 1.5", "click MainUi/n1");
        // MainUI is still hidden 0.2 s after UIManager appears and shown at 0.3 s.
        Play.Until(() => UnityEngine.Object.FindObjectOfType<UIManager>() != null);
        Play.Run("wait 0.2");
        Assert.Null(Play.Shown("MainUI"));
        Play.Run("wait 0.1");
        Assert.NotNull(Play.Shown("MainUI"));
    }

    [Fact]
    public void ATapAboveTheButtonBandStartsTheLevel()
    {
        Play.SaveBall("prefs Level1Per 50");
        // On Fresh's 640 x 1136 screen, a tap at y 103 neither starts the level nor moves the
        // player. A tap at y 104 does, and FightUI shows between 0.1 and 0.2 s later.
        Play.Run("touch 320 103", "release", "wait 0.5");
        Assert.Null(Play.Shown("FightUI"));
        Assert.Equal(-21.7f, Play.Find("Player").position.z);
        Play.Run("touch 320 104", "release", "wait 0.1");
        Assert.Null(Play.Shown("FightUI"));
        Play.Run("wait 0.1");
        Assert.Equal("1", Play.Text("FightUI/bar/nowTxt"));
        Assert.Equal("2", Play.Text("FightUI/bar/nextTxt"));
        Assert.Equal("50%", Play.Text("FightUI/bar/maxPer/txt"));
        // With 50% saved, the best marker's y is 451 - 233 = 218, since 467 / 2 is integer
        // division.
        Assert.Equal(451 - 467 / 2, Play.Shown("FightUI/bar/maxPer").y);
        float z = Play.Find("Player").position.z;
        // One frame moves the player 0.07 in z. The camera parent, which starts at -32.57, moves
        // by the same amount, so it keeps its 10.87 lead behind the player.
        Host.Frame();
        Assert.Equal(z + 0.07f, Play.Find("Player").position.z, 4);
        Assert.Equal(0.07f, Play.Find("Camera Parent").position.z - (-32.57f) - (z + 21.7f), 4);
        Play.Run("wait 2");
        // After 2 s the shown percent matches Progress of the ball.
        Assert.Equal(Progress() + "%", Play.Text("FightUI/bar/nowPer/txt"));
    }

    [Fact]
    public void FourIconsWidenTheButtonBand()
    {
        // Four icons raise the band's edge from 104 to 234.
        Play.SaveBall("icons 4");
        Play.Run("touch 320 233", "release", "wait 0.5");
        Assert.Null(Play.Shown("FightUI"));
        Play.Run("touch 320 234", "release", "wait 0.5");
        Assert.NotNull(Play.Shown("FightUI"));
    }

    [Fact]
    public void DragKeepsTheBallOnTheRoad()
    {
        Play.SaveBall();
        // Dragging up from y 1000 to 600 stops the ball's local z at -4.5. Dragging far left gives
        // x = -4.3 + 12 × 0.65 / 4.5 ≈ -2.567.
        Play.Run("touch 320 1000", "move 320 600");
        Assert.Equal(-4.5f, Ball.localPosition.z);
        Play.Run("move -400 600");
        Assert.Equal(-4.3f + 12 * 0.65f / 4.5f, Ball.localPosition.x, 4);
        Play.Run("release");

        Play.SaveBall();
        // In a new SaveBall, dragging down stops z at 26.6, and dragging far right stops x at 4.5.
        Play.Run("touch 320 150", "move 320 1100");
        Assert.Equal(26.6f, Ball.localPosition.z);
        Play.Run("move 1000 1100");
        Assert.Equal(4.5f, Ball.localPosition.x);
    }

    [Fact]
    public void FinishingShowsSuccessASecondLater()
    {
        Play.Playing();
        // SuccessUI waits about a second after 100%, shown between 0.9 and 1.05 s. The level's
        // best is saved as 100, and the last two calls are the interstitial and then the message.
        Play.Until(() => Play.Text("FightUI/bar/nowPer/txt") == "100%");
        Assert.Equal(100, Play.Shown("FightUI/bar/now").asProgress.value);
        Play.Run("wait 0.9");
        Assert.Null(Play.Shown("SuccessUI"));
        Play.Run("wait 0.15");
        Assert.NotNull(Play.Shown("SuccessUI"));
        Assert.Equal(100, PlayerPrefs.GetInt("Level1Per"));
        Assert.Equal("openAndroidMessage(93, 431, 454, 227)", AndroidApp.Calls[AndroidApp.Calls.Count - 1]);
        Assert.Equal("openAndroidInterstitial()", AndroidApp.Calls[AndroidApp.Calls.Count - 2]);
    }

    [Fact]
    public void TheColourPickedUpDecidesWhichObstaclesKill()
    {
        Play.Playing();
        // Before any colour, Obstacle2 and Obstacle1 are harmless. After color1, Obstacle1 and
        // Finish stay harmless and part2 wears the color1 texture, but Obstacle2 kills, seen as
        // ShockPhone.
        Play.Run("hit Obstacle2", "hit Obstacle1");
        Assert.False(Play.Called("ShockPhone()"));
        Play.Run("hit color1", "hit Obstacle1", "hit Finish");
        Assert.Equal("color1", Play.Find("Player/Sphere/posui/part2").GetComponent<MeshRenderer>().material.mainTexture.name);
        Assert.False(Play.Called("ShockPhone()"));
        Play.Run("hit Obstacle2");
        Assert.True(Play.Called("ShockPhone()"));

        Play.Playing();
        // In a new level, Enemy kills with no colour picked up.
        Play.Run("hit Enemy");
        Assert.True(Play.Called("ShockPhone()"));
    }

    [Fact]
    public void DeathOffersTheReviveVideoThenCountsDownToFail()
    {
        Play.Playing("video ready");
        // Death shakes the phone and plays FightUI's t0. A second later ReliveUI shows the level
        // and percent, and that percent is saved as the best.
        Play.Run("wait 1", "hit Enemy");
        Assert.True(Play.Called("ShockPhone()"));
        Assert.True(Play.Shown("FightUI").asCom.GetTransition("t0").playing);
        Play.Run("wait 1");
        int progress = Progress();
        Assert.Equal("关卡1", Play.Text("ReliveUI/levelTxt"));
        Assert.Equal("已完成" + progress + "%", Play.Text("ReliveUI/perTxt"));
        Assert.Equal(progress, PlayerPrefs.GetInt("Level1Per"));
        // The countdown reads 9 after 1.05 s and 1 after 8 more. One more second replaces ReliveUI
        // with FailUI.
        Play.Run("wait 1.05");
        Assert.Equal("9", Play.Text("ReliveUI/num"));
        Play.Run("wait 8");
        Assert.Equal("1", Play.Text("ReliveUI/num"));
        Play.Run("wait 1");
        Assert.NotNull(Play.Shown("FailUI"));
        Assert.Null(Play.Shown("ReliveUI"));
    }

    [Fact]
    public void WithoutAVideoDeathGoesToTheFailScreen()
    {
        Play.Playing();
        // With no video ready, death goes straight to FailUI after 1.05 s, with the interstitial
        // and the message.
        Play.Run("hit Enemy", "wait 1.05");
        Assert.NotNull(Play.Shown("FailUI"));
        Assert.True(Play.Called("openAndroidInterstitial()"));
        Assert.True(Play.Called("openAndroidMessage(93, 431, 454, 227)"));
    }

    [Fact]
    public void BestProgressIsKeptOnlyWhenHigherAndNeverAbove100()
    {
        // Dying with less progress than the saved 30 keeps 30.
        Play.Playing("prefs Level1Per 30");
        Play.Run("hit Enemy", "wait 1.05");
        Assert.Equal(30, PlayerPrefs.GetInt("Level1Per"));

        Play.Playing();
        // Dying after success, past the finish, still leaves 100 saved.
        Play.Until(() => Play.Shown("SuccessUI") != null);
        Play.Run("hit Enemy", "wait 1.05");
        Assert.NotNull(Play.Shown("FailUI"));
        Assert.Equal(100, PlayerPrefs.GetInt("Level1Per"));
    }

    [Fact]
    public void AWatchedVideoRevivesOnceALife()
    {
        Play.Playing("video ready");
        // The revive button opens the video. Back in FightUI, player and camera parent are at
        // their start, the ball is centred, part1 has no texture and the trail is on.
        Play.Run("hit color1", "wait 1", "hit Enemy", "wait 1.05", "click ReliveUI/reliveBtn");
        Assert.Equal("openAndroidVideo(level_fail_mfzs)", AndroidApp.Calls[AndroidApp.Calls.Count - 1]);
        Play.Until(() => Play.Shown("FightUI") != null);
        Assert.Equal(-21.7f, Play.Find("Player").localPosition.z);
        Assert.Equal(-32.57f, Play.Find("Camera Parent").localPosition.z);
        Assert.Equal(0f, Ball.localPosition.z);
        Assert.Null(Play.Find("Player/Sphere/posui/part1").GetComponent<MeshRenderer>().material.mainTexture);
        Assert.True(Play.Find("Player/Sphere/Trails ").gameObject.activeSelf);

        // A second death in the same life skips ReliveUI and shows FailUI.
        Play.Run("hit Obstacle2", "wait 0.5", "hit Enemy", "wait 1.05");
        Assert.Null(Play.Shown("ReliveUI"));
        Assert.NotNull(Play.Shown("FailUI"));

        // A replay gives a new life, so ReliveUI returns, and resultBtn leads from it to FailUI.
        Play.Run("click FailUI/replayBtn", "wait 0.5", "hit Enemy", "wait 1.05");
        Assert.NotNull(Play.Shown("ReliveUI"));
        Play.Run("click ReliveUI/resultBtn");
        Assert.NotNull(Play.Shown("FailUI"));

        // A level begun by a tap after a revive offers the revive again.
        Play.Playing("video ready");
        Play.Run("hit Enemy", "wait 1.05", "click ReliveUI/reliveBtn");
        Play.Until(() => Play.Shown("SuccessUI") != null);
        // Going home after the success and starting a new level with a tap gives a fresh life.
        Play.Run("click SuccessUI/backHome", "wait 0.3", "touch 320 600", "release", "wait 0.3", "hit Enemy", "wait 1.05");
        Assert.NotNull(Play.Shown("ReliveUI"));
    }

    [Fact]
    public void AFailedVideoShowsTheFailScreenOnce()
    {
        Play.Fresh("Game/SaveBall/Scenes/StartScene");
        string[] reviveFails = { "wait 1", "hit Enemy", "wait 1.05", "click ReliveUI/reliveBtn", "send ADManager VideoCallBack level_fail_mfzs_video_fail" };
        // "video none" comes after the start, so the revive button's video fails. The sent fail
        // result then shows FailUI.
        Play.Run("video ready", "wait 0.5", "touch 320 600", "release", "video none");
        Play.Run(reviveFails);
        Assert.NotNull(Play.Shown("FailUI"));
        Play.Run("click FailUI/replayBtn");
        Play.Run(reviveFails);
        Assert.NotNull(Play.Shown("FailUI"));
        // Two fail rounds give exactly two interstitials, one for each time FailUI is shown.
        Assert.Equal(2, AndroidApp.Calls.FindAll(c => c == "openAndroidInterstitial()").Count);
    }

    [Fact]
    public void FailScreenReplaysOrGoesBackToMainUI()
    {
        Play.Playing();
        // Replay closes the message, and within 0.1 s FightUI is back with the player already
        // moving.
        Play.Run("hit Enemy", "wait 1.05", "click FailUI/replayBtn");
        Assert.True(Play.Called("closeAndroidMessage()"));
        Play.Run("wait 0.1");
        Assert.NotNull(Play.Shown("FightUI"));
        Assert.True(Play.Find("Player").position.z > -21.7f);

        // backHome shows MainUI with the player at the start, still in Level1.
        Play.Run("hit Enemy", "wait 1.05", "click FailUI/backHome", "wait 0.3");
        Assert.NotNull(Play.Shown("MainUI"));
        Assert.Null(Play.Shown("FightUI"));
        Assert.Equal(-21.7f, Play.Find("Player").position.z);
        Assert.Equal("Level1", Host.ActiveScene);
    }

    [Fact]
    public void SuccessGoesOnToTheNextLevel()
    {
        Play.Playing();
        Play.Until(() => Play.Shown("SuccessUI") != null);
        // nextBtn saves Level 2, loads Level2 and starts it at once.
        Play.Run("click SuccessUI/nextBtn", "wait 0.1");
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.Equal("Level2", Host.ActiveScene);
        Assert.Equal("2", Play.Text("FightUI/bar/nowTxt"));
        Assert.True(Play.Find("Player").position.z > -21.7f);

        Play.Until(() => Play.Shown("SuccessUI") != null);
        // After Level2's success, backHome loads the next scene, Level3, and shows MainUI.
        Play.Run("click SuccessUI/backHome", "wait 0.3");
        Assert.Equal("Level3", Host.ActiveScene);
        Assert.NotNull(Play.Shown("MainUI"));
    }

    [Fact]
    public void TheLastLevelStays()
    {
        // At maxLevel the bar shows controller page 1. nextBtn keeps Level at maxLevel and loads
        // the same scene again.
        Play.Playing("prefs Level " + FightUI.maxLevel);
        Assert.Equal(1, Play.Shown("FightUI/bar").asCom.GetController("c1").selectedIndex);
        Play.Until(() => Play.Shown("SuccessUI") != null);
        Play.Run("click SuccessUI/nextBtn", "wait 0.1");
        Assert.Equal(FightUI.maxLevel, PlayerPrefs.GetInt("Level"));
        Assert.Equal("Level" + FightUI.maxLevel, Host.ActiveScene);
    }

    [Fact]
    public void BackButtonReturnsToTheMenu()
    {
        Play.SaveBall("prefs Level 4");
        // The back button reports finishLevel first. Level4 is still active 0.1 s later, and by
        // 0.2 s the banner is closed and MainScene is active.
        Play.Run("wait 0.3", "click MainUI/backBtn");
        Assert.Equal("finishLevel(shqq, )", AndroidApp.Calls[AndroidApp.Calls.Count - 1]);
        Play.Run("wait 0.1");
        Assert.Equal("Level4", Host.ActiveScene);
        Play.Run("wait 0.1");
        Assert.True(Play.Called("closeAndroidBanner()"));
        Assert.Equal("MainScene", Host.ActiveScene);
        Play.Run("wait 1.5");
        Assert.NotNull(Play.Shown("MainUi"));
        // Back in the menu, the SaveBall button loads the saved Level4 again.
        Play.Run("click MainUi/n1", "wait 1");
        Assert.Equal("Level4", Host.ActiveScene);
        Assert.NotNull(Play.Shown("MainUI"));
    }
}

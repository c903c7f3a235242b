/*
 * Tests the menu scene and the games it starts. The menu shows the app's icons and reports clicks.
 * A new process counts launches across runs. The SaveBall button loads behind a progress bar, and
 * the other buttons load their own scenes with their own analytics. An unknown scene path changes
 * nothing. TestChangeScene steps through the build order. WebManager hands a downloaded image and
 * parsed JSON to callbacks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using BELMEZA;
using FairyGUI;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuShowsTheAppsIconsAndReadsTheConfig()
    {
        Play.Fresh();
        // SceneIndex is still 1 half a second in. After 1.5 s in all, the six game buttons, n27
        // and the icon list are shown.
        Play.Run("icons 3", "prefs SceneIndex 1", "wait 0.5");
        Assert.Equal(1, PlayerPrefs.GetInt("SceneIndex"));
        Play.Run("wait 1.5");
        for (int i = 1; i <= 6; i++)
            Assert.NotNull(Play.Shown("MainUi/n" + i));
        Assert.NotNull(Play.Shown("MainUi/n27"));
        GList list = Play.Shown("MainUi/n25").asList;
        Assert.Equal(3, list.numItems);
        // Items are zero-based, so the third item loads icon 2.
        Assert.Equal("app://icons/2.png", list.GetChildAt(2).asCom.GetChild("icon").asLoader.url);
        // Clicking an icon reports ClickIcon with its index and leaves SceneIndex at 0. The menu
        // also calls finishName and reqAppUpdate, and creates no ADManager object.
        Play.Run("click MainUi/n25/2");
        Assert.Equal("ClickIcon(2)", AndroidApp.Calls[AndroidApp.Calls.Count - 1]);
        Assert.Equal(0, PlayerPrefs.GetInt("SceneIndex"));
        Assert.True(Play.Called("finishName()") && Play.Called("reqAppUpdate()"));
        Assert.Null(GameObject.Find("ADManager"));
    }

    [Fact]
    public void WithoutIconsTheListStaysHidden()
    {
        Play.Fresh();
        // With zero icons the list n25 stays hidden while the buttons still show.
        Play.Run("icons 0", "wait 1");
        Assert.NotNull(Play.Shown("MainUi/n1"));
        Assert.Null(Play.Shown("MainUi/n25"));
    }

    [Fact]
    public void EachStartCountsALaunch()
    {
        // Each run starts the example program in its own dotnet process. Both runs share one temp
        // working directory, so the second run sees the first run's count and prints 2.
        string dir = Directory.CreateTempSubdirectory().FullName;
        string example = Path.Combine(AppContext.BaseDirectory, "Example.dll");
        for (int run = 1; run <= 2; run++)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + example + "\"") { WorkingDirectory = dir, RedirectStandardInput = true, RedirectStandardOutput = true };
            using (Process p = Process.Start(start))
            {
                // The commands arrive on standard input. Closing it ends the input, so ReadToEnd
                // returns the whole output once the process is done.
                p.StandardInput.Write("wait 1\nprefs\n");
                p.StandardInput.Close();
                Assert.Contains("run_times = " + run, p.StandardOutput.ReadToEnd());
            }
        }
    }

    [Fact]
    public void SaveBallLoadsBehindTheLoadingBar()
    {
        Play.Fresh();
        Play.Run("wait 1.5", "click MainUi/n1");
        // The SaveBall button switches controller c1 to page 1 and reports startLevel(shqq).
        Assert.Equal(1, Play.Shown("MainUi").asCom.GetController("c1").selectedIndex);
        Assert.Equal("startLevel(shqq)", AndroidApp.Calls[AndroidApp.Calls.Count - 1]);
        double bar = 0;
        // Until runs one frame at a time. The bar must never go down, and the loop stops once the
        // scene is no longer MainScene, by which point the bar has reached 100.
        Play.Until(() =>
        {
            double value = Play.Shown("MainUi/bar").asProgress.value;
            Assert.True(value >= bar);
            bar = value;
            return Host.ActiveScene != "MainScene";
        });
        Assert.Equal(100, bar);
        Assert.Equal("StartScene", Host.ActiveScene);
        // One more frame brings UIManager in while MainUi is still shown. It is gone a quarter
        // second later.
        Host.Frame();
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<UIManager>());
        Assert.NotNull(Play.Shown("MainUi"));
        Play.Run("wait 0.25");
        Assert.Null(Play.Shown("MainUi"));
    }

    [Theory]
    [InlineData("n2", "Main", "startLevel(gxqdzz)", true)]
    [InlineData("n3", "MainScene", "startLevel(ppdfk)", true)]
    [InlineData("n4", "Start", null, false)]
    [InlineData("n5", "Menu", "startLevel(qqdl)", true)]
    [InlineData("n6", "MainScene", "startLevel(gttq)", true)]
    public void OtherGamesLoadWithTheirAnalyticsAndVideoEvents(string button, string scene, string analytics, bool revives)
    {
        // Each game button loads its scene and reports its startLevel call, except n4, which
        // reports none. The test then sends both revive video results. Games that revive turn them
        // into onReLive and ShowFail, giving "revivefail". n4 turns them into neither.
        Play.Fresh();
        Play.Run("wait 1.5", "click MainUi/" + button, "wait 1");
        Assert.Equal(scene, Host.ActiveScene);
        // The menu's MainSceneUI is gone once the game has loaded.
        Assert.Null(UnityEngine.Object.FindObjectOfType<MainSceneUI>());
        if (analytics != null)
            Assert.Equal(analytics, AndroidApp.Calls[AndroidApp.Calls.Count - 1]);
        string result = "";
        EventManager.GetInstance.AddEventListener("onReLive", s => result += "revive");
        EventManager.GetInstance.AddEventListener("ShowFail", s => result += "fail");
        EventManager.GetInstance.DispatchEvent("level_fail_mfzs_video_success");
        EventManager.GetInstance.DispatchEvent("level_fail_mfzs_video_fail");
        Assert.Equal(revives ? "revivefail" : "", result);
    }

    [Fact]
    public void AnUnknownSceneLoadsNothing()
    {
        Play.Fresh();
        Play.Run("wait 0.1");
        // Both the plain and the async load of an unknown path leave MainScene and the menu in
        // place.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game/Nowhere");
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Game/Nowhere");
        Play.Run("wait 0.5");
        Assert.Equal("MainScene", Host.ActiveScene);
        Assert.NotNull(Play.Shown("MainUi"));
    }

    [Fact]
    public void TestChangeSceneWalksTheBuildOrder()
    {
        Play.Fresh("Game/HoleBall/Scenes/Start");
        Play.Run("wait 0.1");
        // The changer is added after the first scene has started. One frame later StartScene is
        // active, and every further 5 s moves on one scene in the build order.
        new GameObject("changer").AddComponent<TestChangeScene>();
        Host.Frame();
        Assert.Equal("StartScene", Host.ActiveScene);
        Play.Run("wait 5");
        Assert.Equal("Level1", Host.ActiveScene);
        Play.Run("wait 5");
        Assert.Equal("Level2", Host.ActiveScene);
    }

    [Fact]
    public void WebManagerHandsOnTheDownloadedImageAndTheJson()
    {
        Play.Fresh();
        WebManager web = new GameObject("web").AddComponent<WebManager>();
        Assert.Same(web, WebManager.getInst());
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint for the
        // URL.
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 3, 0, 0, 0, 2, 8, 6, 0, 0, 0 };
        Task.Run(() =>
        {
            using (TcpClient client = server.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                // The request is read once and not parsed. The reply is one HTTP response with a
                // PNG body, and Connection: close ends it.
                stream.Read(new byte[4096], 0, 4096);
                byte[] head = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: image/png\r\nContent-Length: " + png.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(png, 0, png.Length);
            }
        });
        Texture2D image = null;
        web.loadURLImg("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/icon.png", t => image = t);
        Stopwatch clock = Stopwatch.StartNew();
        // Frames run until the callback sets the texture, for at most 10 s. The test expects the
        // loaded image to be 3 by 2.
        while (image == null && clock.Elapsed.TotalSeconds < 10)
            Host.Frame();
        server.Stop();
        Assert.Equal((3, 2), (image.width, image.height));

        // data is set directly here. config is checked right after httpGet, so the callback must
        // receive the parsed JSON before httpGet returns.
        web.data = "{\"gameConfig\":{\"config\":\"1,2\"}}";
        string config = null;
        web.httpGet("unused", data => config = (string)data["gameConfig"]["config"]);
        Assert.Equal("1,2", config);
    }
}

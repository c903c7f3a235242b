/*
 * Tests the ad singleton ADManager and the coin and revive buttons of AdButtonManager against the
 * recorded Android calls in AndroidApp.Calls. Open and close requests turn into one Android call
 * each, picked by ad name. Readiness checks and video results reach listeners registered per event
 * type and ad name. Analytics and phone calls pass through as text. The constructor runs before
 * every fact, so each test starts from a fresh game, cleared prefs and an empty call list.
 */
using System.Collections.Generic;
using HyperCasual;
using UnityEngine;
using Xunit;

public class AdTests
{
    /// <summary>
    /// xUnit builds a new instance for each fact, so this list starts empty in every test.
    /// </summary>
    List<string> events = new List<string>();

    /// <summary>
    /// Play.Fresh runs first to reset the host, prefs, listeners and ADManager, and only then
    /// AndroidManager.Init.
    /// </summary>
    public AdTests()
    {
        Play.Fresh();
        AndroidManager.Init();
    }

    [Fact]
    public void AdsOpenAndCloseInTheApp()
    {
        // "banner" gives openAndroidBanner, "game_fail" gives openAndroidInterstitial and "skin"
        // gives openAndroidVideo(skin). Only the banner's close adds a call. Closing "skin" and
        // opening the unknown "nothing" add nothing, which is why the list stops at four.
        ADManager.Instance.OpenAd("banner");
        ADManager.Instance.OpenAd("game_fail");
        ADManager.Instance.OpenAd("skin");
        ADManager.Instance.CloseAd("banner");
        ADManager.Instance.CloseAd("skin");
        ADManager.Instance.OpenAd("nothing");
        Assert.Equal(new[] { "openAndroidBanner()", "openAndroidInterstitial()", "openAndroidVideo(skin)", "closeAndroidBanner()" }, AndroidApp.Calls);
    }

    [Fact]
    public void ReadinessAndVideoResultsReachTheListeners()
    {
        // Ready listeners get ok when the app reports the video ready and fail when it does not.
        // After removal, the third check reaches neither listener, so the log holds just one of
        // each.
        Event_CallBack ok = s => events.Add("ok"), fail = s => events.Add("fail");
        ADManager.Instance.AddEventListener(EventArg.EventType.Ready, "skin", ok, fail);
        AndroidApp.VideoReady = true;
        ADManager.Instance.IsAdReady("skin");
        // IsAdReadySync returns the current readiness directly instead of going through the
        // listeners.
        Assert.True(ADManager.Instance.IsAdReadySync("skin"));
        AndroidApp.VideoReady = false;
        ADManager.Instance.IsAdReady("skin");
        Assert.False(ADManager.Instance.IsAdReadySync("skin"));
        ADManager.Instance.RemoveEventListener(EventArg.EventType.Ready, "skin", ok, fail);
        ADManager.Instance.IsAdReady("skin");
        Assert.Equal(new[] { "ok", "fail" }, events);

        ADManager.Instance.AddEventListener(EventArg.EventType.Video, "skin", ok, fail);
        // Video results come as the ad name plus "_video_success" or "_video_fail". Both
        // VideoCallBack and AdCheckCallBack deliver them to the Video listeners of "skin".
        ADManager.Instance.VideoCallBack("skin_video_success");
        ADManager.Instance.AdCheckCallBack("skin_video_fail");
        Assert.Equal(new[] { "ok", "fail", "ok", "fail" }, events);
    }

    [Fact]
    public void AnalyticsAndPhoneCallsReachTheApp()
    {
        ADManager.Instance.TJCustomEvent("e");
        ADManager.Instance.TJCustomEvent("e", "l");
        ADManager.Instance.OpenFeedback();
        ADManager.Instance.ShockPhone();
        AndroidManager.StartLevel("shqq");
        // An empty second argument still shows in the recorded text, as "finishLevel(shqq, )".
        AndroidManager.FinishLevel("shqq", "");
        AndroidManager.OrderPay(1, "u");
        Assert.Equal(new[] { "TJCustomEvent(e)", "TJCustomEvent(e, l)", "OpenFeedback()", "ShockPhone()", "startLevel(shqq)", "finishLevel(shqq, )", "orderPay(1, u)" }, AndroidApp.Calls);
    }

    [Fact]
    public void CoinButtonsAddTheLevelsGoldToTheSavedTotal()
    {
        // The coin buttons read the level's gold from the ResultUI found in the scene, here 10.
        ResultUI result = new GameObject("ResultUI").AddComponent<ResultUI>();
        result.gold = 10;
        result.giftButton = new GameObject("gift");
        PlayerPrefs.SetInt("Gold", 5);
        // 5 + 10 = 15 for the single award, + 2 × 10 = 35 for the double, + 5 × 10 = 85 for the
        // five-fold.
        AdButtonManager.Instance.IsDoublegoldcoins();
        Assert.Equal(15, PlayerPrefs.GetInt("Gold"));
        AdButtonManager.Instance.Doublegoldcoins();
        Assert.Equal(35, PlayerPrefs.GetInt("Gold"));
        AdButtonManager.Instance.Fivegoldcoins();
        Assert.Equal(85, PlayerPrefs.GetInt("Gold"));
        AdButtonManager.Instance.setGiftButton(false);
        Assert.False(result.giftButton.activeSelf);
    }

    [Fact]
    public void ReviveButtonsAskForAndOpenTheVideo()
    {
        // The revive buttons first ask the app for the video state, then open the level_fail_mfzs
        // video.
        AdButtonManager.Instance.IsFuHuo();
        AdButtonManager.Instance.FuHuoChenggong();
        Assert.Equal(new[] { "getAndroidVideoStute()", "openAndroidVideo(level_fail_mfzs)" }, AndroidApp.Calls);
    }
}


/*
 * Revive offer shown after a death. It displays the level and the percentage passed in, and counts
 * down from 9 once a second. circle2's transition plays at once and circle1's after 5 s.
 * "ShowFail" is dispatched after 10 s or when the result button is pressed. The revive button
 * calls clearAllTime and opens the rewarded ad "level_fail_mfzs". The ad's success event
 * dispatches "onReLive", which MoveScript handles; its fail event dispatches "ShowFail".
 */
using FairyGUI;
using UnityEngine;



public class ReliveUI : BaseSprite
{
    /// <summary>
    /// Progress percentage given to the constructor and shown in perTxt.
    /// </summary>
    private int per;
    /// <summary>
    /// Countdown value. Each setNum call shows it and then lowers it, so the display runs 9, 8, 7
    /// and reaches 0 on the tenth call.
    /// </summary>
    private int count = 9;

    public ReliveUI(int per)
    {
        this.per = per;
        createUIAsync("Main", "ReliveUI", uiComplete, false, "Sprite");
    }

    private void uiComplete(object _data)
    {
        mainView.GetChild("reliveBtn").onClick.Add(onReLive);
        mainView.GetChild("resultBtn").onClick.Add(ShowFail);
        mainView.GetChild("circle2").asCom.GetTransition("t0").Play();
        mainView.GetChild("levelTxt").text = "关卡" + PlayerPrefs.GetInt("Level", 1);
        mainView.GetChild("perTxt").text = "已完成" + per + "%";

        doOnce(5, play2);

        doOnce(10, showOver);

        doLoop(1, setNum);

    }

    void setNum(object param = null)
    {
        mainView.GetChild("num").text = "" + count--;
    }

    void showOver(object param = null)
    {
        EventManager.GetInstance.DispatchEvent("ShowFail", null);
    }

    void play2(object param = null)
    {
        mainView.GetChild("circle1").asCom.GetTransition("t0").Play();
    }

    void ShowFail(EventContext context)
    {
        EventManager.GetInstance.DispatchEvent("ShowFail", null);
    }

    void onReLive(EventContext context)
    {
        clearAllTime();

        Debug.Log("KKKKKKKKKKKKKKKKKKKKKKKK");

        // Listeners are removed when the ad reports back, watched or failed.
        EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_success", getReLive);
        EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_fail", addTime);

        ADManager.Instance.OpenAd("level_fail_mfzs");
    }

    void addTime(object _data)
    {
        // When the ad fails, the fail screen is shown instead of a revive.
        EventManager.GetInstance.DispatchEvent("ShowFail", null);
        EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_video_success", getReLive);
        EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_video_fail", addTime);
    }

    void getReLive(object param = null)
    {
        // MoveScript.Relive handles "onReLive" and restarts the run with the revive used up.
        EventManager.GetInstance.DispatchEvent("onReLive", null);
        EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_video_success", getReLive);
        EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_video_fail", addTime);
    }
}

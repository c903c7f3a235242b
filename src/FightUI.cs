/*
 * In-level progress bar. It shows the best percentage saved for the active scene as a "maxPer"
 * marker, and moves a "nowPer" marker and the "now" progress bar as "GamePer" events arrive from
 * the ball's movement. At 100% it waits one second, stores 100 as the scene's best and dispatches
 * "ShowSuccess". "showFightAnimation" plays transition t0. Both listeners are added in uiComplete
 * and removed in dispose.
 */
using UnityEngine.SceneManagement;

using FairyGUI;
using UnityEngine;



public class FightUI : BaseSprite
{
    /// <summary>
    /// Levels at or above this value switch the bar's controller c1 to page 1 instead of 0.
    /// </summary>
    public static int maxLevel = 100;
    /// <summary>
    /// Best percentage for this scene, read when the view loads; 0 hides the maxPer marker.
    /// </summary>
    private int per = 0;

    public FightUI()
    {
        createUIAsync("Main", "FightUI", uiComplete, false, "Sprite");
    }

    private void uiComplete(object _data)
    {
        per = PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "Per", 0);
        if (per == 0)
        {
            mainView.GetChild("bar").asCom.GetChild("maxPer").visible = false;
        }
        else
        {
            mainView.GetChild("bar").asCom.GetChild("maxPer").visible = true;
            // Marker y maps 0–100% onto 451 down to -16 with integer math, multiplying before
            // dividing. Per 50 gives 451 - 23350/100 = 451 - 233 = 218; per 100 gives -16, the
            // same y used on completion.
            mainView.GetChild("bar").asCom.GetChild("maxPer").y = 451 - 467 * per / 100;
            mainView.GetChild("bar").asCom.GetChild("maxPer").asCom.GetChild("txt").text = per + "%";
        }
        mainView.GetChild("bar").asCom.GetChild("nowPer").y = 451;
        mainView.GetChild("bar").asCom.GetChild("nowPer").asCom.GetChild("txt").text = "0%";

        EventManager.GetInstance.AddEventListener("GamePer", updatePer);
        EventManager.GetInstance.AddEventListener("showFightAnimation", showAni);


        // Shows the saved Level (default 1) and the one after it.
        mainView.GetChild("bar").asCom.GetChild("nowTxt").text = "" + PlayerPrefs.GetInt("Level", 1);
        mainView.GetChild("bar").asCom.GetChild("nextTxt").text = "" + (PlayerPrefs.GetInt("Level", 1) + 1);
        if (PlayerPrefs.GetInt("Level", 1) >= maxLevel)
        {
            mainView.GetChild("bar").asCom.GetController("c1").selectedIndex = 1;
        }
        else
        {
            mainView.GetChild("bar").asCom.GetController("c1").selectedIndex = 0;
        }

    }

    private void showAni(object _data)
    {
        mainView.GetTransition("t0").Play();
    }


    void updatePer(object _data)
    {
        if(per == 0)
        {
            mainView.GetChild("bar").asCom.GetChild("maxPer").visible = false;
        }
        // The payload is an int percentage. Values below 0, such as a ball still behind the start
        // marker, change nothing here.
        if ((int)_data >= 0 && (int)_data <= 100)
        {
            mainView.GetChild("bar").asCom.GetChild("nowPer").asCom.GetChild("txt").text = _data + "%";
            mainView.GetChild("bar").asCom.GetChild("nowPer").y = 451 - 467 * (int)_data / 100;
            mainView.GetChild("bar").asCom.GetChild("now").asProgress.TweenValue((int)_data,0.1f);
        }
        // 100 passes both checks, and anything above it is drawn as 100%. Removing the listener
        // here stops later frames from scheduling showSuccess again, since the ball keeps sending
        // values while it moves.
        if ((int)_data >= 100)
        {
            mainView.GetChild("bar").asCom.GetChild("nowPer").asCom.GetChild("txt").text = "100%";
            mainView.GetChild("bar").asCom.GetChild("nowPer").y = -16;
            // Timers.inst.Add(1, 1, ...) runs showSuccess once, after one second.
            Timers.inst.Add(1, 1, showSuccess);
            EventManager.GetInstance.RemoveEventListener("GamePer", updatePer);
            mainView.GetChild("bar").asCom.GetChild("now").asProgress.value = 100;
        }
    }

    void showSuccess(object param = null)
    {
        PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + "Per", 100);
        EventManager.GetInstance.DispatchEvent("ShowSuccess", null);
    }

    public override void dispose()
    {
        EventManager.GetInstance.RemoveEventListener("GamePer", updatePer);
        EventManager.GetInstance.RemoveEventListener("showFightAnimation", showAni);
        base.dispose();
    }

}

/*
 * Exit pop-up variant that returns to the menu instead of quitting. Once the ExitUI2 view loads,
 * it announces itself with "ShowExit2", attaches the view to the FairyGUI root and wires two
 * buttons. Both buttons reset the Stage Camera depth to 1, set Time.timeScale back to 1 and
 * dispose. Cancel also dispatches "CloseExit2" before disposing and "setPanel" with "1" after;
 * exit dispatches "BackMenu". SetActive pauses time when shown and resumes it when hidden, as in
 * ExitUI.
 */
using UnityEngine;

using FairyGUI;


public class ExitUI2 : BaseSprite
{

    private static bool IsExit;

    public ExitUI2()
    {
        Debug.Log(PayManager.heng + "1111111111111111111111111111" + PayManager.shu);
        GRoot.inst.SetContentScaleFactor(PayManager.heng, PayManager.shu);
        createUIAsync("Main", "ExitUI2", uiComplete,true, "Guide");

    }

    private void uiComplete(object _data)
    {
        EventManager.GetInstance.DispatchEvent("ShowExit2", null);
        // The loaded view is added to the root display list here explicitly.
        GRoot._inst.AddChild(mainView);
        mainView.GetChild("exitBtn").onClick.Add(exitGame);
        mainView.GetChild("cancelBtn").onClick.Add(removeSelf);
        // Same 800 by 1600 layout as ExitUI; depth 10 makes the stage camera render after cameras
        // of lower depth.
        if (PayManager.heng == 800 && PayManager.shu == 1600)
        {
            GameObject.Find("Stage Camera").GetComponent<Camera>().depth = 10;
            mainView.GetChild("n5").SetXY(105, 548);
            mainView.GetChild("n5").SetScale(1.2f, 1.2f);
            mainView.GetChild("exitBtn").SetXY(132, 810);
            mainView.GetChild("exitBtn").SetScale(1.2f, 1.2f);
            mainView.GetChild("cancelBtn").SetXY(427, 810);
            mainView.GetChild("cancelBtn").SetScale(1.2f, 1.2f);

        }
    }

    public override void SetActive(bool value)
    {
        Debug.Log(PayManager.heng + "1111111111111111111111111111" + PayManager.shu);
        GRoot.inst.SetContentScaleFactor(PayManager.heng, PayManager.shu);
        base.SetActive(value);

        if (value)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
    void removeSelf(EventContext context)
    {
        GameObject.Find("Stage Camera").GetComponent<Camera>().depth = 1;
        Debug.Log("11111111111%%%%%%%%%%%%%%");
        EventManager.GetInstance.DispatchEvent("CloseExit2", null);
        // Time is unpaused directly because this path disposes without calling SetActive(false).
        Time.timeScale = 1;
        dispose();
        EventManager.GetInstance.DispatchEvent("setPanel", "1");
    }
    void exitGame(EventContext context)
    {
        GameObject.Find("Stage Camera").GetComponent<Camera>().depth = 1;
        Debug.Log("222222222222222222222%%%%%%%%%%%%%%");
        // The exit path also skips SetActive(false), so it restores depth and time the same way
        // before disposing.
        Time.timeScale = 1;
        dispose();
        EventManager.GetInstance.DispatchEvent("BackMenu", null);
    }


}

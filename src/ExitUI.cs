/*
 * Confirmation pop-up for leaving the game. It rescales FairyGUI content to PayManager.heng by
 * PayManager.shu, builds the ExitUI view and pauses time while shown. The exit button quits
 * through AndroidManager. Cancel restores the camera depth, unpauses, disposes the view and
 * dispatches "setPanel" with "1".
 */
using UnityEngine;

using FairyGUI;


public class ExitUI : BaseSprite {

    public ExitUI() {
        Debug.Log(PayManager.heng + "1111111111111111111111111111" + PayManager.shu);
        // The scale is set before the view is requested, so the layout uses heng × shu as
        // FairyGUI's design resolution.
        GRoot.inst.SetContentScaleFactor(PayManager.heng, PayManager.shu);
        createUIAsync("Main", "ExitUI", uiComplete, false, "Guide");
    }

    private void uiComplete(object _data)
    {
        mainView.GetChild("exitBtn").onClick.Add(exitGame);
        mainView.GetChild("cancelBtn").onClick.Add(removeSelf);

        // Only the exact 800 by 1600 case gets its own layout: the Stage Camera goes to depth 10,
        // and the panel and both buttons are moved and enlarged by 1.2.
        if(PayManager.heng == 800 && PayManager.shu == 1600)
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
            // A timeScale of 0 freezes time-scaled play while the pop-up is visible;
            // MoveScript.Update also returns early while it is 0.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
    void removeSelf(EventContext context)
    {
        // Depth 1 undoes the 10 set by the 800 by 1600 layout. SetActive(false) runs before
        // dispose so that time resumes.
        GameObject.Find("Stage Camera").GetComponent<Camera>().depth = 1;
        this.SetActive(false);
        dispose();
        EventManager.GetInstance.DispatchEvent("setPanel", "1");
    }
    void exitGame(EventContext context)
    {
        Debug.Log("退出游戏");
        AndroidManager.ApplicationExit();
    }


}

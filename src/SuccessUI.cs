/*
 * Level-complete screen. It opens the "game_win" ad before building the SuccessUI view. Once
 * loaded, it wires the next-level and home buttons to "NextLevel" and "ShowMain" with true. It
 * also opens the same UnityAdBridge message band as FailUI, at 38% of screen height and 20% tall.
 * dispose closes the band before disposing the view.
 */
using UnityEngine;

using FairyGUI;

public class SuccessUI : BaseSprite
{

    public SuccessUI()
    {

        ADManager.Instance.OpenAd("game_win");
        createUIAsync("Main", "SuccessUI", uiComplete, false, "Sprite");
    }

    private void uiComplete(object _data)
    {
        mainView.GetChild("nextBtn").onClick.Add(onNextLevel);
        mainView.GetChild("backHome").onClick.Add(onBackHome);

        int line_y = (int)(Screen.height * 0.38f);
        int line_height = (int)(Screen.height * 0.2f);
        UnityAdBridge.openMessage(line_y, line_height);
    }

    private void onBackHome(EventContext context)
    {
        // ShowMain carries true here; FailUI sends false.
        EventManager.GetInstance.DispatchEvent("ShowMain", true);
    }

    public override void dispose()
    {
        Debug.Log("run in SuccessUI.dispose");
        UnityAdBridge.closeMessage();
        base.dispose();
    }

    void onNextLevel(EventContext context)
    {
        EventManager.GetInstance.DispatchEvent("NextLevel", null);
    }
}

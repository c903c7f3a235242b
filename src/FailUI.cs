/*
 * Level-failed screen. Constructing it opens the ad named by PayManager.PlaqueAd and builds the
 * FailUI view. Once loaded, the replay and home buttons dispatch "onReplay" and "ShowMain" with
 * false, and a UnityAdBridge message band is opened. dispose closes the band, disposes the view,
 * then closes the same ad.
 */
using UnityEngine;

using FairyGUI;

public class FailUI : BaseSprite
{

    public FailUI()
    {
        Debug.Log("失败" + PayManager.PlaqueAd);
        createUIAsync("Main", "FailUI", uiComplete, false, "Sprite");

        ADManager.Instance.OpenAd(PayManager.PlaqueAd);
    }

    private void uiComplete(object _data)
    {
        mainView.GetChild("replayBtn").onClick.Add(onReplay);
        mainView.GetChild("backHome").onClick.Add(onBackHome);

        // The band starts at 38% of screen height and spans 20%. On a 1920-pixel-tall screen that
        // gives y 729 and height 384, truncated by the int casts.
        int line_y = (int)(Screen.height * 0.38f);
        int line_height = (int)(Screen.height * 0.2f);
        UnityAdBridge.openMessage(line_y, line_height);
    }

    private void onBackHome(EventContext context)
    {
        EventManager.GetInstance.DispatchEvent("ShowMain",false);
    }

    public override void dispose()
    {
        Debug.Log("run in FailUI.dispose");
        UnityAdBridge.closeMessage();
        base.dispose();

        ADManager.Instance.CloseAd(PayManager.PlaqueAd);
    }

    void onReplay(EventContext context)
    {
        EventManager.GetInstance.DispatchEvent("onReplay", null);
    }
}

/*
 * In-level overlay. After the MainUI view loads, it adds package "UI/Package1", hides pushUI,
 * wires backBtn and makes the view visible 0.25 s later. Pressing back disposes the view,
 * dispatches "OnBackMenu", disposes ADManager and calls AndroidManager.FinishLevel. Then, 0.15 s
 * later, it closes the banner ad and loads the main scene.
 */
using UnityEngine.SceneManagement;

using FairyGUI;
using UnityEngine;



public class MainUI : BaseSprite
{


    public MainUI()
    {
        createUIAsync("Main", "MainUI", uiComplete, true, "Sprite");
    }

    private void uiComplete(object _data)
    {
        Debug.Log("vvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvv");
        UIPackage.AddPackage("UI/Package1");
        
        mainView.GetChild("pushUI").asCom.visible = false;
        Debug.Log(PlayerPrefs.GetInt("SceneIndex") + "当前是否只有一个场景");
        // When the saved SceneIndex is 1 the back button is hidden, though its handler is still
        // attached below.
        if (PlayerPrefs.GetInt("SceneIndex") == 1)
        {
            mainView.GetChild("backBtn").visible = false;
        }
        // onTouchBegin fires on press rather than on release, unlike the onClick handlers of the
        // other panels.
        mainView.GetChild("backBtn").onTouchBegin.Add(backMenu);
        doOnce(0.25f, showUI);
    }

    void showUI(object param = null)
    {
        mainView.visible = true;
    }

    public void backMenu()
    {
        Debug.Log("vvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvv");
        dispose();
        EventManager.GetInstance.DispatchEvent("OnBackMenu",null);
        ADManager.Dispose();
        AndroidManager.FinishLevel("shqq", "");
        doOnce(0.15f, loadMenu);
    }
    void loadMenu(object param = null)
    {
        ADManager.Instance.CloseAd("banner");
        SceneManager.LoadScene("Game/MainScene/MainScene");
    }

    /// <summary>
    /// Starting the game only disposes this overlay.
    /// </summary>
    public void BeginGame()
    {
        dispose();
    }

    public override void dispose()
    {
        base.dispose();
    }

}

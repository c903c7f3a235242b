/*
 * Main menu sprite of a launcher for several mini games, built on FairyGUI. The constructor reads
 * the saved pay flag and starts async creation of the MainUi component. When that is ready,
 * uiComplete wires the buttons to the go methods, fills the icon list from UnityAdBridge and
 * schedules SetEvent one second later. Each go method switches controller c1 to page 1, zeroes the
 * bar, dispatches LoadScene with a scene path and then calls RemoveAllEvent. MainSceneUI handles
 * LoadScene, loads the scene, and calls hide, which disposes this sprite after a quarter second.
 */
using System;
using System.Collections;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using LitJson;
using System.Collections.Generic;
public class MainSceneSp : BaseSprite
{
    private string Id;
    /// <summary>
    /// Read from the PlayerPrefs key IsPay, with 0 as the default.
    /// </summary>
    private int IsPay;//付费用户为1，免费用户为0
    private GList _list;
	/*
	游戏模式：
	守护球球是0
	滚雪球大作战是1
	球球掉落是2
	高台跳球是3
	砰砰打方块是4
	*/
	public int gameIndex;
    /// <summary>
    /// Starts as "8" in the constructor; SetEvent replaces it with the saved config, and
    /// resetConfig writes a new value from the JSON.
    /// </summary>
    public string config;//记录键值对中的值
    public MainSceneSp()
    {
        Id = "19244";
        Debug.Log("当前id为" + Id);
        Debug.Log(AndroidManager.GetSceneIndex() + "当前初始场景id");
        config = "8";
        IsPay = PlayerPrefs.GetInt("IsPay", 0);
        //===========创建UI
        createUIAsync("NewMain", "MainUi", uiComplete, false, "Sprite");
        // Same 640 by 1136 size that MainSceneUI passes to SetContentScaleFactor.
        PayManager.heng = 640;
        PayManager.shu = 1136;
        //===========
    }

    /// <summary>
    /// Maps an index to a game launcher: both 5 and 8 reach GoHoleBall, and 6 or any unlisted value
    /// does nothing.
    /// </summary>
    void go2game(int index)
    {
		if (index == 1) { 
			Debug.Log("守护球球");
			goSaveBall();
		} else if (index == 0) { 
			Debug.Log("滚雪球大作战");
			goRollBall(); 
		} else if (index == 2) {
			Debug.Log("砰砰打方块");
			goHitBall(); 
		} else if (index == 3) {
			Debug.Log("球球掉落");
			goFallBall(); 
		} else if (index == 4) {
			Debug.Log("高台跳球");
			goJumpBall();
		} else if (index == 5) {
			Debug.Log("一球入洞");
			GoHoleBall();
		} else if (index == 7) {
			Debug.Log("钢琴方块");
			GoPiano();
		} else if (index == 8) {
			Debug.Log("一球入洞");
			GoHoleBall();
		}
    }

    /// <summary>
    /// FairyGUI calls this for each list item with its index. onClick.Set replaces the previous
    /// handler, so a reused item never fires for an old index.
    /// </summary>
    void RenderListItem(int index, GObject obj)
    {
        GButton item = (GButton)obj;
        item.GetChild("icon").asLoader.url = UnityAdBridge.GetIconImg(index);
        item.onClick.Set(delegate ()
        {
            Debug.Log("current idx:" + index);
            UnityAdBridge.ClickIcon(index);
        });
    }

    void uiComplete(object _data)
    {
        mainView.GetChild("n1").onClick.Add(goSaveBall);
        mainView.GetChild("n2").onClick.Add(goRollBall);
        mainView.GetChild("n3").onClick.Add(goHitBall);
        mainView.GetChild("n4").onClick.Add(GoHoleBall);
        mainView.GetChild("n5").onClick.Add(goFallBall);
        mainView.GetChild("n6").onClick.Add(goJumpBall);

        // SetEvent runs one second after the UI is built.
        doOnce(1f, SetEvent, null);
        int cnt = UnityAdBridge.GetIconCnt("");
        Debug.Log("icon cnt is:" + cnt);
        // The list is filled and n27 shown only when the bridge reports at least one icon; setting
        // numItems calls RenderListItem for the items.
        if (cnt > 0)
        {
            _list = mainView.GetChild("n25").asList;
            _list.itemRenderer = RenderListItem;
            _list.numItems = cnt;
            mainView.GetChild("n27").visible = true;
        }
        UnityEngine.Object.Destroy(GameObject.Find("ADManager"));
        UnityAdBridge.reqAppUpdate();
    }

    /*支付部分，现做兼容，暂时用不到*/
    void OpenPayUi()
    {
        mainView.GetChild("n34").visible = true;
        mainView.GetChild("n22").visible = true;
        mainView.GetChild("n30").onClick.Add(Purchase);
        mainView.GetChild("n33").onClick.Add(CloseUi);
    }

    void Purchase()
    {
        AndroidManager.OrderPay(1);
        Debug.Log("点击购买按钮");
    }

    void CloseUi()
    {
        mainView.GetChild("n34").visible = false;
        mainView.GetChild("n22").visible = false;
    }

    /// <summary>
    /// Hides n21, n34 and n22, then unregisters itself from 1Pay_success, so it runs once for each
    /// registration.
    /// </summary>
    void SetButton(object obj)
    {
        mainView.GetChild("n21").visible = false;
        mainView.GetChild("n34").visible = false;
        mainView.GetChild("n22").visible = false;
        EventManager.GetInstance.RemoveEventListener("1Pay_success", SetButton);
    }

    void SetEvent(object param)
    {
        // Reads the saved config, falling back to the current value. Split always returns at least
        // one element, so tempStr[0] exists even for an empty string.
        config = PlayerPrefs.GetString("config", config);
        Debug.Log(config);
        string[] tempStr = config.Split(',');
        Debug.Log(tempStr.Length + "vvvvvvvvvvvvvvvvvvvvvvvvvvvvv" + tempStr[0]);
        PayManager.PlaqueAd = "game_fail";
        Debug.Log("多模式" + PayManager.PlaqueAd);
        // Sets the saved SceneIndex back to 0 each time the menu finishes setting up.
        PlayerPrefs.SetInt("SceneIndex", 0);
        AndroidManager.finishName();
    }

    void resetList(object param)
    {
        Debug.Log("互推数量为" + AndroidManager.GetIconCount());
        if (AndroidManager.GetIconCount() == 0)
        {
            // When there are no icons, the list grows by 43 units in height.
            mainView.GetChild("list").height += 43;
        }
    }

    void resetConfig(JsonData data) //读取后台配置中的config值并保存
    {
        // The casts to IDictionary test that both keys exist first; config is saved only when
        // gameConfig.config is present.
        if (((IDictionary)data).Contains("gameConfig") && ((IDictionary)data["gameConfig"]).Contains("config"))
        {
            // Concatenating with an empty string turns the JSON value into its text.
            config = data["gameConfig"]["config"] + "";
            Debug.Log(config);
            PlayerPrefs.SetString("config", config);
        }

    }

    /// <summary>
    /// Starts a game from arr[0]. For example, "4" reaches goRollBall and "6" does nothing.
    /// int.Parse throws on text that is not a whole number.
    /// </summary>
    void SetSceeIndex(string[] arr)
    {
        //按照多模式加载
        if (int.Parse(arr[0]) == 1)
        {
            Debug.Log("守护球球");
            goSaveBall();
        }
        else if (int.Parse(arr[0]) == 2)
        {
            Debug.Log("球球掉落");
            goFallBall();
        }
        else if (int.Parse(arr[0]) == 3)
        {
            Debug.Log("高台跳球");
            goJumpBall();
        }
        else if (int.Parse(arr[0]) == 4)
        {
            Debug.Log("滚雪球大作战");
            goRollBall();
        }
        else if (int.Parse(arr[0]) == 5)
        {
            Debug.Log("砰砰打方块");
            goHitBall();
        }
        else if (int.Parse(arr[0]) == 6)
        {
        }
        else if (int.Parse(arr[0]) == 7)
        {
            Debug.Log("钢琴方块");
            GoPiano();
        }
        else if (int.Parse(arr[0]) == 8)
        {
            Debug.Log("一球入洞");
            GoHoleBall();
        }
    }


	/// <summary>
	/// Reads the sender's c1 controller, and RuleFirstRunTime.OnRun is called before each launch;
	/// index 5 starts nothing.
	/// </summary>
	private void goGame(EventContext context) {
		GComponent comp=context.sender as GComponent;
		Controller c = comp.GetController("c1");
		int idx = c.selectedIndex;
		Debug.Log(idx);
		if (idx == 0) //守护球球
		{
			RuleFirstRunTime.OnRun();
			goSaveBall();
		}
		else if (idx == 1)//球球掉落
		{
			RuleFirstRunTime.OnRun();
			goFallBall();
		}
		else if (idx == 2)//高台跳球
		{
			RuleFirstRunTime.OnRun();
			goJumpBall();
		}
		else if (idx == 3)//滚雪球大作战
		{
			RuleFirstRunTime.OnRun();
			goRollBall();
		}
		else if (idx == 4)//砰砰打方块
		{
			RuleFirstRunTime.OnRun();
			goHitBall();
		}
		else if (idx == 5)
		{
		}
		else if (idx == 6)//钢琴方块
		{
			RuleFirstRunTime.OnRun();
			GoPiano();
		}
		else if (idx == 7)//一球入洞
		{
			RuleFirstRunTime.OnRun();
			GoHoleBall();
		}
	}

	private void GoHoleBall() {
		mainView.GetController ("c1").selectedIndex = 1;
		mainView.GetChild("bar").asProgress.value = 0;
		// The dispatch comes before RemoveAllEvent, so the LoadScene listener in MainSceneUI is
		// still registered when the event is sent.
		EventManager.GetInstance.DispatchEvent ("LoadScene", "Game/HoleBall/Scenes/Start");
		EventManager.GetInstance.RemoveAllEvent ();
	}

	private void GoPiano() {
        Debug.Log("点击到了钢琴方块");
		mainView.GetController ("c1").selectedIndex = 1;
		mainView.GetChild("bar").asProgress.value = 0;
		EventManager.GetInstance.DispatchEvent ("LoadScene", "Game/PianoGame/Scenes/ScenesManager");
		EventManager.GetInstance.RemoveAllEvent ();
        /*新加神策统计 gqfk*/
        AndroidManager.StartLevel("gqfk");
	}

	//滚雪球大作战
    void goRollBall()
    {
        // Sets gameIndex as follows: 0 SaveBall, 1 RollBall, 2 FallBall, 3 JumpBall, 4 HitBall.
        gameIndex = 1;
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
		EventManager.GetInstance.DispatchEvent("LoadScene", "Game/RollBall/_SnowBallio/Scenes/Main");
        EventManager.GetInstance.RemoveAllEvent();
        // initEvent runs after RemoveAllEvent, so anything it registers with EventManager is not
        // cleared by that call.
        AdEvent_RollBall.initEvent();
        /*新加神策统计 gxqdzz*/
        AndroidManager.StartLevel("gxqdzz");
    }

	//高台跳球
    void goJumpBall()
    {
        gameIndex = 3;
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
		EventManager.GetInstance.DispatchEvent("LoadScene", "Game/JumpBall/Scenes/MainScene");
        EventManager.GetInstance.RemoveAllEvent();
        AdEvent_JumpBall.initEvent();
        /*新加神策统计 gttq*/
        AndroidManager.StartLevel("gttq");
    }

	//球球掉落 
    void goFallBall()
    {
        gameIndex = 2;
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
		EventManager.GetInstance.DispatchEvent("LoadScene", "Game/FallBall/Game/Scenes/Menu");
        EventManager.GetInstance.RemoveAllEvent();
        Game.FallBall.Game.Scripts.AdEvent_FallBall.initEvent();
        /*新加神策统计 qqdl*/
        AndroidManager.StartLevel("qqdl");
    }

	//守护球球
    public void  goSaveBall()
    {
        gameIndex = 0;
        Debug.Log("*11111111111111111");
        mainView.GetController("c1").selectedIndex = 1;
        Debug.Log("**11111111111111111");
        mainView.GetChild("bar").asProgress.value = 0;
        Debug.Log("***11111111111111111");
        EventManager.GetInstance.DispatchEvent("LoadScene", "Game/SaveBall/Scenes/StartScene");
        Debug.Log("****11111111111111111");
        EventManager.GetInstance.RemoveAllEvent();
        /*新加神策统计 shqq*/
        AndroidManager.StartLevel("shqq");
    }

	//砰砰打方块
    void goHitBall()
    {
        gameIndex = 4;
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
		EventManager.GetInstance.DispatchEvent("LoadScene", "Game/HitBall/Scenes/MainScene");
        EventManager.GetInstance.RemoveAllEvent();
        Game.HitBall.Scripts.AdEvent_HitBall.initEvent();
        /*新加神策统计 ppdfk*/
        AndroidManager.StartLevel("ppdfk");
    }


	public void hide()
    {
        // The sprite is disposed 0.25 seconds later, not right away.
        doOnce(0.25f, onHide, null);
    }

    void onHide(object param)
    {
        dispose();
    }
}

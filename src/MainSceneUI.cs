/*
 * Boots the main menu. Awake adds and initializes AndroidManager. Start sets a 640 by 1136
 * width-matched UI scale, registers loadScene for LoadScene and creates MainSceneSp.
 * LoadTargetScene loads the named scene asynchronously with activation held back and drives the
 * sprite's progress bar; once the scaled progress reaches 1, it activates the scene and hides the
 * sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using FairyGUI;
using Game;

public class MainSceneUI : MonoBehaviour {
	private MainSceneSp ui;
	private AsyncOperation async;
	private string sceneName;
	private float progressValue;
    
	void Awake() {
		this.gameObject.AddComponent<AndroidManager>();
		AndroidManager.Init();//我们自己绑定函数，为了解决java调用csharp传参问题
	}

	// Use this for initialization
	void Start ()
	{
		//防止误触报错
		Input.multiTouchEnabled = false;
        GRoot.inst.SetContentScaleFactor(640, 1136, UIContentScaler.ScreenMatchMode.MatchWidth);
        EventManager.GetInstance.AddEventListener("LoadScene", loadScene);
        ui = new MainSceneSp();
        Time.timeScale = 1;
        Debug.Log("unitylog, screen_w:" + Screen.width + ", screen_h:" + Screen.height);
    }

	/** 加载目标场景
	 * @param _data 场景名称
	 */
    void loadScene(object _data)
    {
        sceneName = _data.ToString();//场景名称
        Debug.Log("fffffffffffffffffffffffffffffffffffffff"+ sceneName);
		StartCoroutine("LoadTargetScene");
    }

	/** 目标场景加载协程
	 * 每帧更新游戏进度条，当加载完成后，调用ui.hide
	 */
	private IEnumerator LoadTargetScene()
	{
		Debug.Log ("run in LoadTargetScene");
		async = SceneManager.LoadSceneAsync (sceneName);
        async.allowSceneActivation = false;

        while (!async.isDone)
        {
			// While activation is held back, progress stops at 0.9, so it is scaled to reach 1:
			// 0.9 * 1.12 = 1.008.
			progressValue = async.progress*1.12f;
			if (progressValue >= 1f)
			{
                // hide disposes the sprite after 0.25 seconds, so later frames check hasDispose
                // before touching the bar.
                if (!ui.hasDispose)
				{
					ui.mainView.GetChild("bar").asProgress.value = progressValue*100;
				}
                async.allowSceneActivation = true;
				ui.hide ();
			} else {
				ui.mainView.GetChild("bar").asProgress.value = progressValue*100;
			}
            yield return null;
        }
    }
}

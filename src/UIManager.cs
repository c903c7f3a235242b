/*
 * Runs the game's screen flow: at start it loads the saved level scene and opens the main panel,
 * then changes panels when named events arrive from EventManager. Most handlers first call
 * disposeAll to drop the current panels and then build the next one. Some handlers also load a
 * level scene, reading the "Level" entry in PlayerPrefs and moving it forward. The object survives
 * scene loads, so its listeners stay registered until onBackMenu removes all events, sets
 * hasDestroy and destroys the object.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    MainUI mainUI;
    /// <summary>
    /// Static, so it keeps its value across scene loads; NextLevel and onReplay set it to true and
    /// this class never sets it back to false.
    /// </summary>
    public static bool beginGame = false;
    FightUI fightUI;
    SuccessUI successUI;
    FailUI failUI;
    ReliveUI reliveUI;
    ExitUI exitUI;
    /// <summary>
    /// addFHVideo appends "level_fail_mfzs" each time its ready event arrives, so the same key can
    /// appear more than once.
    /// </summary>
    public static List<string> adArr = new List<string>();
    /// <summary>
    /// Set only by onBackMenu; showFightUI checks it so a GameBegin event after teardown builds no
    /// fight panel.
    /// </summary>
    bool hasDestroy;
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("run in UIManager.Start");
        // Kept while the levels load, so the back key and the screen events still reach it;
        // onBackMenu destroys it.
        DontDestroyOnLoad(gameObject);
        GRoot.inst.SetContentScaleFactor(640, 1136,UIContentScaler.ScreenMatchMode.MatchHeight);
        mainUI = new MainUI();
        Debug.Log(PlayerPrefs.GetInt("Level",1));
        int level = PlayerPrefs.GetInt("Level",1);
        // Level is 1 when nothing is saved; a saved 3 loads "Game/SaveBall/Scenes/Level3".
        SceneManager.LoadScene("Game/SaveBall/Scenes/Level"+level);

       
        EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_success", addFHVideo);
        
        ADManager.Instance.IsAdReady("level_fail_mfzs");
        ADManager.Instance.OpenAd("banner");
        exitUI = new ExitUI();
        exitUI.SetActive(false);
        EventManager.GetInstance.AddEventListener("GameBegin", showFightUI);
        EventManager.GetInstance.AddEventListener("ShowReLive", ShowReLive);
        EventManager.GetInstance.AddEventListener("ShowFail", ShowFail);
        EventManager.GetInstance.AddEventListener("ShowMain", ShowMain);
        EventManager.GetInstance.AddEventListener("ShowSuccess", showSuccess);
        EventManager.GetInstance.AddEventListener("onReLive", onReLive);
        EventManager.GetInstance.AddEventListener("NextLevel", NextLevel);
        EventManager.GetInstance.AddEventListener("onReplay", onReplay);
        EventManager.GetInstance.AddEventListener("OnBackMenu",onBackMenu);
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
    }

    void onBackMenu(object _data)
    {
        // Listeners are removed before the object is destroyed, so no handler runs on a destroyed
        // object.
        EventManager.GetInstance.RemoveAllEvent();
        hasDestroy = true;
        disposeAll();
        Destroy(gameObject);
    }

    void BackMenu(object _data)
    {
        // This dispatch runs onBackMenu, which was registered in Start, so the panels are disposed
        // and this object is destroyed before the ads close and the menu scene loads.
        EventManager.GetInstance.DispatchEvent("OnBackMenu", null);
        ADManager.Dispose();
        AndroidManager.FinishLevel("shqq", "");
        ADManager.Instance.CloseAd("banner");
        SceneManager.LoadScene("Game/MainScene/MainScene");
        
    } 
    void addFHVideo(object _data)
    {
        adArr.Add("level_fail_mfzs");
    }

    void ShowMain(object _data)
    {
        disposeAll();
        // _data must be a boxed bool: false reloads the current scene and true moves on to the
        // next level; a null throws on the unbox.
        if (!(bool)_data)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        else
        {
            var level = PlayerPrefs.GetInt("Level",1);
            // The level stops at FightUI.maxLevel: if maxLevel were 20, a saved 20 stays 20 and
            // Level20 loads again.
            if (level < FightUI.maxLevel)
            {
                PlayerPrefs.SetInt("Level",level+1);
                level++;
            }
          
            SceneManager.LoadScene("Game/SaveBall/Scenes/Level"+level);
        }
        mainUI = new MainUI();
    }
    void showSuccess(object _data)
    {
        disposeAll();
        successUI = new SuccessUI();
    }
    void ShowFail(object _data)
    {
        Debug.Log("run in SHowFail");
        disposeAll();
        failUI = new FailUI();
        if (failUI == null)
        {
            Debug.Log("failUI is null after ShowFail");
            return;
        }

        Debug.Log("failUI is not null after ShowFail");
    }

    void ShowReLive(object _data)
    {
        disposeAll();
        // _data must be a boxed int, which is passed straight to ReliveUI.
        reliveUI = new ReliveUI((int)_data);
       
    }
    void showFightUI(object _data)
    {
        disposeAll();
        if (hasDestroy)
        {
            return;
        }
        UnityAdBridge.addTj("bhqq_begin");
        fightUI = new FightUI();

    }

    void onReLive(object _data)
    {
        disposeAll();
        
        fightUI = new FightUI();
    }
    void NextLevel(object _data)
    {
        disposeAll();
        var level = PlayerPrefs.GetInt("Level",1);
        if (level < FightUI.maxLevel)
        {
            PlayerPrefs.SetInt("Level",level+1);
            level++;
        }

        beginGame = true;
        // LoadScene completes on a later frame, so the FightUI below is created while the old
        // scene is still active.
        SceneManager.LoadScene("Game/SaveBall/Scenes/Level"+level);
        fightUI = new FightUI();
        
    }
    void onReplay(object _data)
    {
        disposeAll();
        beginGame = true;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        fightUI = new FightUI();
    }
    
    
    /// <summary>
    /// Disposes each panel field that is not null, in a fixed order, and leaves the fields
    /// themselves unchanged.
    /// </summary>
    void disposeAll()
    {
        
        if(successUI != null)
            successUI.dispose();
        if (failUI != null)
        {
            failUI.dispose();
        }
        else
        {
            Debug.Log("failUI is null when disposeAll");
        }
        if(fightUI != null)
            fightUI.dispose();
        if(reliveUI != null)
            reliveUI.dispose();
        if(mainUI != null)
            mainUI.dispose();
        Debug.Log("leave dispose All");
    }
    

    // Update is called once per frame
    void Update()
    {
        // The back key opens the exit dialog: ExitUI quits a build with this one game (SceneIndex 1),
        // ExitUI2 goes back to the menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // SceneIndex reads 0 when it has never been saved, so the ExitUI2 branch is taken.
            if (PlayerPrefs.GetInt("SceneIndex") == 1)
            {
                // A disposed ExitUI is replaced with a new one before it is shown again.
                if (exitUI.hasDispose)
                    exitUI = new ExitUI();
                exitUI.SetActive(true);
            }
            else
            {
                new ExitUI2().SetActive(true);
            }
        }
    }
}

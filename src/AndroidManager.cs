/*
 * Wraps the Unity Android activity in static calls to Java methods for ads, payments, ranking,
 * icons, level tracking and app exit. Init must run first, because it caches the UnityPlayer class
 * and its currentActivity. Every method except Init and ApplicationExit checks that cached
 * activity and, when it is missing, does nothing or returns a fallback value such as 0, false, "1"
 * or a fixed text. ApplicationExit goes through UnityAdBridge, which fetches the activity itself
 * on each call.
 */
using UnityEngine;

public class AndroidManager : MonoBehaviour
{
    /// <summary>
    /// Set by Init; until then every guarded call below returns its fallback.
    /// </summary>
    static AndroidJavaClass m_unityPlayer;
    static AndroidJavaObject m_curActivity;

    /// <summary>
    /// Takes the current activity and builds the UnityAdBridge tables; ADManager.Start calls this on
    /// Android only.
    /// </summary>
    public static void Init()
    {
        m_unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        m_curActivity = m_unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        UnityAdBridge.Init();
    }

    /// <summary>
    /// Nothing is returned here; unlike UnityAdBridge.IsAdReady, this form gives the caller no
    /// readiness answer.
    /// </summary>
    public static void IsAdReady(string nameAd)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("isAdReady", nameAd);
        }
    }

    public static void OpenAd(string nameAd)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openAd", nameAd);
        }
    }

    public static void CloseAd(string nameAd)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("closeAd", nameAd);
        }
    }

    public static void UseCDKey(string dhm)
    {
        if(m_curActivity !=null)
        {
            m_curActivity.Call("useCDKey",dhm);
        }
    }

    public static int GetGiftCtrlFlagUse(int giftId)
    {
        // A result of 0 is also what callers get before Init, so it cannot be told apart from a
        // real 0 state.
        int state = 0;
        if (m_curActivity != null)
        {
            state = m_curActivity.Call<int>("getGiftCtrlFlagUse",giftId);
        }
        return state;
    }

    public static void OpenExitGame()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openExitGame");
        }
    }

    public static string GetObjId()
    {
        // Before Init the method returns this fixed text rather than null or an id.
        string obj = "获取为空项目id";
        if (m_curActivity != null)
        {
            obj = m_curActivity.Call<string>("GetObjId");
        }
        return obj;
    }
	
    public static string  GetSceneIndex()
    {
        // Falls back to "1" when no activity is cached.
        string obj="1";
       if (m_curActivity!= null)
		{
			obj = m_curActivity.Call<string>("SceneIndex");
		}
		return obj;
    }
    
    public static bool IsSupportExit()
    {
        // Logs on every call, even when there is no activity and false is returned.
        Debug.Log("run in IsSupportExit");
        if (m_curActivity != null)
        {
            return  m_curActivity.Call<bool>("isSupportExit");
        }
        return false;
    }
    
    public static void OpenActivityPage()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openActivity");
        }
    }
    
    public static void OpenActivityNotice()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openActivityNotice");
        }
    }

    public static void OpenRank()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openRank");
        }
    }
	
    public static void OpenUserAgreement()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openUserAgreement");
        }
    }


	/// <summary>
	/// All three overloads call the same Java name with one, two or three arguments. The Java side
	/// therefore needs matching signatures: (int), (int, String) and (int, int, String).
	/// </summary>
	public static void OrderPay(int payId)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("orderPay",payId);
        }
    }

    public static void OrderPay(int payId, string userData)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("orderPay", payId, userData);
        }
    }

    public static void OrderPay(int payId, int price, string userData)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("orderPay", payId, price, userData);
        }
    }

    public static bool IsMoreGameBtn()
    {
        if (m_curActivity != null)
        {

            return m_curActivity.Call<bool>("isMoreGameBtn");
        }
        // Returns false when no activity is cached.
        return false;
    }

   public  static void OpenMoreGame()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openMoreGame");
        }
    }
	
   public  static void TJCustomEvent(string eventId)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("TJCustomEvent",eventId);
        }
    }
	
   /// <summary>
   /// Both TJCustomEvent overloads use one Java method name, called with either one or two strings.
   /// </summary>
   public  static void TJCustomEvent(string eventId,string label)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("TJCustomEvent",eventId,label);
        }
    }

    public static void ShockPhone()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("ShockPhone");
        }
    }

    public static void OnIconClicked(int id)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("OnIconClicked", id);
        }
    }

    public static string GetIconURL(int id)
    {
        // Returned unchanged when Init has not run.
        string url = "the iconURL is null...";
        if (m_curActivity != null)
        {
            url = m_curActivity.Call<string>("GetIconURL", id);
        }
        return url;
    }

    public static int GetIconCount()
    {
        // Stays 0 when no activity is cached.
        int count = 0;
        if (m_curActivity != null)
        {
            count = m_curActivity.Call<int>("GetIconCount");
        }
        return count;
    }

    /// <summary>
    /// Does not use the cached activity, so it does not depend on Init having run.
    /// </summary>
    public static void ApplicationExit()
    {
        UnityAdBridge.ApplicationExit();
    }

    public static void StartLevel(string level)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("startLevel", level);
        }
    }

    /// <summary>
    /// Level and score are passed as strings, in that order.
    /// </summary>
    public static void FinishLevel(string level , string score)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("finishLevel", level , score);
        }
    }

    public static void finishName()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("finishName");
        }
    }

    public static void OpenFeedback()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("OpenFeedback");
        }
    }

}

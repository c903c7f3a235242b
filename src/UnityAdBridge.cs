/*
 * Maps ad placement names to native ad actions and answers readiness queries. Init fills three
 * dictionaries keyed by the same fifteen placement names. The first opens a banner, interstitial
 * or rewarded video; the second closes the ad, which does something only for the banner; the third
 * refreshes the shared isready flag from the interstitial or video state. OpenAd, CloseAd and
 * IsAdReady read these tables, so Init must run before them. Each Java-calling method fetches the
 * current activity afresh and skips the call when it is null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class UnityAdBridge
{
    /// <summary>
    /// Open actions receive the placement name they were looked up under.
    /// </summary>
    public delegate void AdCall(string str);
    private VideoPlayCallBack vCallback;
    public delegate void VideoPlayCallBack(string str);
    private static List<string> videoList = new List<string>{"dj_mfzs", "skin", "level_faile_mfzs", "home_mfzs", "phb", "game_out", "rotary_mfzs","first_load"};
    /// <summary>
    /// Shared scratch result: a state action writes it and IsAdReady reads it straight afterwards,
    /// so its value means something only right after such a call.
    /// </summary>
    private static bool isready = false;
    /// <summary>
    /// All three tables are null until Init. Their keys are the same, so any name OpenAd accepts
    /// also has a close action and a state action.
    /// </summary>
    private static Dictionary<string,AdCall> actions;
    private static Dictionary<string,System.Action> actionClose;
    private static Dictionary<string,System.Action> actionState;

    #region ios外部接口
    /// <summary>
    /// "__Internal" binds these entry points to functions linked into the iOS app binary itself.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "openIOSBanner")]
    extern private static void openIOSBanner();
    [DllImport("__Internal", EntryPoint = "closeIOSBanner")]
    extern private static void closeIOSBanner();
    [DllImport("__Internal", EntryPoint = "openIOSInterstitial")]
    extern private static void openIOSInterstitial();
    [DllImport("__Internal", EntryPoint = "openIOSVideo")]
    extern private static void openIOSVideo();
    [DllImport("__Internal", EntryPoint = "getIOSInterstitialStute")]
    extern private static bool getIOSInterstitialStute();
    [DllImport("__Internal", EntryPoint = "getIOSVideoStute")]
    extern private static bool getIOSVideoStute();
    [DllImport("__Internal", EntryPoint = "addIOSTj")]
    extern private static string addIOSTj(string str);
    #endregion
    
    #region 整合ad窗口方法
    public static void Init(){
        // Every _mfzs placement, plus skin, phb and game_out, opens a rewarded video; every other
        // placement except banner opens an interstitial.
        actions = new Dictionary<string, AdCall>(){
            {"banner",openBanner},
            {"game_fail",openInterstitial},
            {"dj_mfzs",openVideo},
            {"skin",openVideo},
            {"level_win",openInterstitial},
            {"game_win",openInterstitial},
            {"level_fail",openInterstitial},
            {"level_fail_mfzs",openVideo},
            {"exit_game",openInterstitial},
            {"home_mfzs",openVideo},
            {"phb",openVideo},
            {"game_out",openVideo},
            {"rotary_mfzs",openVideo},
            {"other",openInterstitial},
            {"first_load",openInterstitial},
        };

        // Only banner has a real close; every other placement maps to NullClose, so CloseAd on
        // them does nothing.
        actionClose = new Dictionary<string, System.Action>(){
            {"banner",closeBanner},
            {"game_fail",NullClose},
            {"dj_mfzs",NullClose},
            {"skin",NullClose},
            {"level_win",NullClose},
            {"game_win",NullClose},
            {"level_fail",NullClose},
            {"level_fail_mfzs",NullClose},
            {"exit_game",NullClose},
            {"home_mfzs",NullClose},
            {"phb",NullClose},
            {"game_out",NullClose},
            {"rotary_mfzs",NullClose},
            {"other",NullClose},
            {"first_load",NullClose},
        };

        // Each placement refreshes isready from the matching native query; the banner entry has no
        // query and leaves isready false.
        actionState = new Dictionary<string, System.Action>(){
            {"banner",NullState},
            {"game_fail",getInterstitialState},
            {"dj_mfzs",getVideoState},
            {"skin",getVideoState},
            {"level_win",getInterstitialState},
            {"game_win",getInterstitialState},
            {"level_fail",getInterstitialState},
            {"level_fail_mfzs",getVideoState},
            {"exit_game",getInterstitialState},
            {"home_mfzs",getVideoState},
            {"phb",getVideoState},
            {"game_out",getVideoState},
            {"rotary_mfzs",getVideoState},
            {"other",getInterstitialState},
            {"first_load",getInterstitialState},
        };

    }

    /// <summary>
    /// Empty actions, so that every placement still has an entry in actionClose and actionState.
    /// </summary>
    public static void NullClose(){}
    public static void NullState(){}

    public static void OpenAd(string name){
        Debug.Log("UnityAdBridge:OpenAd->adName is "+name);
        // Names are case-sensitive keys, and an unknown or null name only logs a warning. For
        // "skin", actions["skin"] is openVideo, which passes "skin" on to the Java method
        // openAndroidVideo.
        if(name != null && actions.ContainsKey(name)){
            actions[name](name);
        }else{
            Debug.LogWarning("can not register ad name:"+name);
        }
    }

    public static void CloseAd(string name){
        Debug.Log("UnityAdBridge:CloseAd->adName is "+name);
        // Unknown names are ignored without any log.
        if(actionClose.ContainsKey(name)){
            actionClose[name]();
        }
    }

    public static bool IsAdReady(string name){
        Debug.Log("IsAdReady:IsAdReady->adName is "+name);
        if(actionState.ContainsKey(name)){
            // Cleared first, so "banner", whose NullState queries nothing, does not return what the
            // last query left behind.
            isready = false;
            actionState[name]();
            return isready;
        }
        // Names missing from the table are reported as not ready.
        return false;
    }
    #endregion

    #region deep trout 中的 方法
    public static int GetIconCnt(string name){
      // The name is only logged; the Java call takes no arguments.
      Debug.Log("GetIconCnt:, adName is "+name); 
      AndroidJavaClass jo = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
      AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject> ("currentActivity");
      if (activity != null){
         return activity.Call<int> ("GetIconCnt");
      }
      return 0;   
    }
     public static string GetIconImg(int idx){
      Debug.Log("GetIconImg:, idx is "+idx); 
      AndroidJavaClass jo = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
      AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject> ("currentActivity");
      if (activity != null){
         // The index is wrapped in an explicit object array, which Call's params argument accepts
         // the same way as idx on its own.
         return activity.Call<string> ("GetIconImg",new object[]{idx});
      }
      // Returns an empty string when there is no activity.
      return ""; 
    }
     public static void ClickIcon(int idx){
      Debug.Log("ClickIcon:, idx is "+idx); 
      AndroidJavaClass jo = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
      AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject> ("currentActivity");
      if (activity != null){
         activity.Call ("ClickIcon",new object[]{idx});
      }
    }

    #endregion
    #region android方法
    public static void openBanner (string name) {
        Debug.Log ("openBanner");
        Debug.Log ("openAndroidBanner");
        AndroidJavaClass jo = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
        AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject> ("currentActivity");  
        if (activity != null){
            activity.Call ("openAndroidBanner");
        }
    }
    public static void closeBanner () {
        AndroidJavaClass jo = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
        AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject> ("currentActivity");  
        if (activity != null)
        {
            activity.Call ("closeAndroidBanner");
        }
    }

    /// <summary>
    /// Every interstitial placement reaches the same Java method; only OpenAd's log line shows
    /// which placement it was.
    /// </summary>
    public static void openInterstitial (string name) {
        Debug.Log ("openInterstitial");
        AndroidJavaClass jo = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
        AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject> ("currentActivity");  
        if (activity != null)
        {
            activity.Call ("openAndroidInterstitial");
        }
    }

    public static void openVideo (string name) {
        openVideo (videoCallback, name);
    }

    public static void openVideo (VideoPlayCallBack listener, string name) {
        Debug.Log ("openVideo");
        AndroidJavaClass jo = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
        AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject> ("currentActivity");  
        if (activity != null)
        {
            // The placement name is forwarded with the Java call, and null becomes an empty
            // string.
            activity.Call ("openAndroidVideo", name == null ? "" : name);
        }
    }


    /// <summary>
    /// Builds the "{name}_video_success" event that ADManager.AddEventListener subscribes to with
    /// EventType.Video; for "skin" it dispatches "skin_video_success".
    /// </summary>
    private static void videoCallback (string str) {
        EventManager.GetInstance.DispatchEvent (str + "_video_success", null);
    }

    //添加自定义事件
    public static void addTj(string s){
        Debug.Log("addTj");
        AndroidJavaClass jo = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
        AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject> ("currentActivity");  
        if (activity != null)
        {
            activity.Call ("addAndroidTj", s);
        }
    }

    /// <summary>
    /// Writes isready for IsAdReady to read and returns nothing itself.
    /// </summary>
    public static void getInterstitialState(){
        isready = getInterstitialStute();
    }

    public static bool getInterstitialStute(){
        Debug.Log("getAndroidInterstitialStute");
        AndroidJavaClass jo = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
        AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject> ("currentActivity");  
        if (activity != null)
        {
            return activity.Call<bool> ("getAndroidInterstitialStute");
        }
        // Returns false when there is no activity, which IsAdReady then reports as not ready.
        return false;
    }

    /// <summary>
    /// Works like getInterstitialState, but with the video query.
    /// </summary>
    public static void getVideoState(){
        isready = getVideoStute();
    }

    public static bool getVideoStute(){
        Debug.Log("getVideoStute");
        AndroidJavaClass jo = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
        AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject> ("currentActivity");  
        if (activity != null)
        {
            return activity.Call<bool> ("getAndroidVideoStute");
        }
        // Returns false when there is no activity, as the interstitial query does.
        return false;
    }

	public static void ApplicationExit()
	{
		Debug.Log("ApplicationExit");
		AndroidJavaClass jo = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
		AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject> ("currentActivity");
		if (activity != null)
		{
			activity.Call ("ApplicationExit");
		}
	}
	
	
	/// <summary>
	/// Width is twice the height, capped at the screen width, and the box is centred horizontally.
	/// For example, with h 200 on a 1080-wide screen, w is 400 and x is (1080 - 400) / 2 = 340;
	/// with h 600, w is capped at 1080 and x is 0. y and h are passed on unchanged.
	/// </summary>
	public static void openMessage(int y  ,int h){
		Debug.Log("openMessage");
		int w = h * 2;
		if(w > Screen.width){
			w = Screen.width;
		}
		int x = (Screen.width - w)/2;
		AndroidJavaClass jo = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
		AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject> ("currentActivity");  
		if (activity != null)
		{
			activity.Call("openAndroidMessage", x, y,w,h);
		}
	}
    
	public static void closeMessage () {
        Debug.Log ("closeMessage");
        AndroidJavaClass jo = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
        AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject> ("currentActivity");  
        if (activity != null)
        {
			activity.Call ("closeAndroidMessage");
        }
    }
    
    public static void reqAppUpdate(){
		Debug.Log("reqAppUpdate");
        AndroidJavaClass jo = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
        AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject> ("currentActivity");  
        if (activity != null)
        {
           activity.Call ("reqAppUpdate");
        }
    }
	

    #endregion
}

/*
 * Routes game requests for ads, analytics events, vibration and feedback to native code, and turns
 * ad results into named EventManager events. Ad open, close and readiness calls go to
 * UnityAdBridge. The other calls go to AndroidManager or IOSManager depending on the platform.
 * Names such as "skin_video_success" or "skin_ready_fail" link the two directions:
 * AddEventListener subscribes to them, while IsAdReady and the two string callbacks dispatch them.
 * Start on Android calls AndroidManager.Init, which also builds the UnityAdBridge lookup tables
 * that OpenAd, CloseAd and IsAdReady read from.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 广告管理器【支持：Android/IOS/编辑器】
/// </summary>
public class ADManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first ADManager to wake, so every later copy destroys itself in Awake; only
    /// Dispose resets it.
    /// </summary>
    private static bool isExist = false;
    private static ADManager _instance;
    /// <summary>
    /// Returns the object registered by the first Awake; while none is registered (before Awake, or
    /// after Dispose or OnDestroy clears it), the getter creates an instance with new instead.
    /// </summary>
    public static ADManager Instance
    {
        get
        {
            if (_instance == null)
            { 
			   _instance = new ADManager();
				
            }
            return _instance;
        }
    }

    private int IsPay;

    void OnDestroy()
    {
        // Clears the static reference only for the live manager, not for a duplicate destroyed in
        // Awake; isExist stays true, so a later ADManager object would destroy itself in Awake.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    /// <summary>
    /// The first copy survives scene loads and becomes the instance. Any later copy removes its
    /// whole GameObject, so other components on that object are destroyed with it.
    /// </summary>
    void Awake()
    {
        if (!isExist)
        {
            DontDestroyOnLoad(gameObject);
            isExist = true;
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Clearing both statics lets the next ADManager that wakes become the persistent instance
    /// again; the current object itself is not destroyed here.
    /// </summary>
    public static void Dispose(){
        isExist = false;
        _instance = null;
    }

    // Use this for initialization
    void Start()
    {
        // UnityAdBridge's lookup tables are built only through this call, inside
        // AndroidManager.Init.
        if (Application.platform == RuntimePlatform.Android)
        {
           AndroidManager.Init();
        }
    }

    /// <summary>
    /// Forwards the received string unchanged as an event name, so the sender must supply the full
    /// name, e.g. "skin_video_success", for a listener added through AddEventListener to fire.
    /// </summary>
    public void AdCheckCallBack(string param)
    {
        EventManager.GetInstance.DispatchEvent(param, null);
        Debug.Log("ADManager:AdCheckCallBack->"+param);
    }

    public void VideoCallBack(string param){
        EventManager.GetInstance.DispatchEvent(param,null);
        Debug.Log("ADManager:VideoCallBack->"+param);
    }

    public void OpenAd(string adName)
    {
        UnityAdBridge.OpenAd(adName);
    }

    public void CloseAd(string adName)
    {
        UnityAdBridge.CloseAd(adName);
    }

    /// <summary>
    /// Returns the bridge's answer directly, without dispatching any event.
    /// </summary>
    public bool IsAdReadySync(string adName)
    {
        return UnityAdBridge.IsAdReady(adName);
    }

    /// <summary>
    /// Turns the readiness answer into an event for listeners registered with EventType.Ready: for
    /// "skin" it dispatches "skin_ready_success" or "skin_ready_fail".
    /// </summary>
    public void IsAdReady(string adName)
    {
        string result ;
        result = UnityAdBridge.IsAdReady(adName) ? "ready_success" : "ready_fail";
        string eventName = adName + "_" + result;
        EventManager.GetInstance.DispatchEvent(eventName, null);
        Debug.Log("send level event."+eventName);
    }

    public void ShockPhone(){
        // Does nothing on any platform other than Android.
        if(Application.platform == RuntimePlatform.Android){
            AndroidManager.ShockPhone();
        }
    }

    public void TJCustomEvent(string eventId)
    {
        // On platforms other than Android and iOS, including the editor, the event is dropped.
        if(Application.platform == RuntimePlatform.Android){
            AndroidManager.TJCustomEvent(eventId);
        }else if(Application.platform == RuntimePlatform.IPhonePlayer){
            IOSManager.TJCustomEvent(eventId);
        }
    }

    public void TJCustomEvent(string eventId,string label){
        if(Application.platform == RuntimePlatform.Android){
            AndroidManager.TJCustomEvent(eventId,label);
        }else if(Application.platform == RuntimePlatform.IPhonePlayer){
            // On iOS the two-argument form calls TJCustomEvent2 rather than an overload.
            IOSManager.TJCustomEvent2(eventId,label);
        }
    }

    public void OpenFeedback()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OpenFeedback();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.OpenFeedback();
        }
    }

    /// <summary>
    /// 添加广告事件
    /// </summary>
    /// <param name="eventType">EventType.Video EventType.Ready</param>
    /// <param name="videoName"></param>
    /// <param name="successCallBack">成功事件</param>
    /// <param name="failCallBack">失败事件</param>
    public void AddEventListener(EventArg.EventType eventType ,string videoName, Event_CallBack successCallBack, Event_CallBack failCallBack)
    {
        string successEvent, failEvent;
        // The names follow "{videoName}_{video|ready}_{success|fail}". With "skin" and
        // EventType.Video the pair is "skin_video_success" and "skin_video_fail", the same names
        // that VideoCallBack and UnityAdBridge's video callback dispatch.
        if (eventType == EventArg.EventType.Video)
        {
            successEvent = string.Format("{0}_video_success", videoName);
            failEvent = string.Format("{0}_video_fail", videoName);
        }
        else if (eventType == EventArg.EventType.Ready)
        {
            successEvent = string.Format("{0}_ready_success", videoName);
            failEvent = string.Format("{0}_ready_fail", videoName);
        }
        else
        {
            // EventType.None leaves both names null, so nothing is registered.
            successEvent = null;failEvent = null;

            Debug.Log("ADManager:AddEventListener->eventName is null.");
        }
        if (successEvent != null && failEvent != null)
        {
            EventManager.GetInstance.AddEventListener(failEvent, failCallBack);
			EventManager.GetInstance.AddEventListener(successEvent, successCallBack);
        }
    }

    /// <summary>
    /// Needs the same type, name and delegates as the matching AddEventListener call, because
    /// EventManager removes listeners by delegate equality.
    /// </summary>
    public void RemoveEventListener(EventArg.EventType eventType, string videoName, Event_CallBack successCallBack, Event_CallBack failCallBack)
    {
        string successEvent, failEvent;
        if (eventType == EventArg.EventType.Video)
        {
            successEvent = string.Format("{0}_video_success", videoName);
            failEvent = string.Format("{0}_video_fail", videoName);
        }
        else if (eventType == EventArg.EventType.Ready)
        {
            successEvent = string.Format("{0}_ready_success", videoName);
            failEvent = string.Format("{0}_ready_fail", videoName);
        }
        else
        {
            successEvent = null; failEvent = null;

            Debug.Log("ADManager:RemoveEventListener->eventName is null.");
        }
        if (successEvent != null && failEvent != null)
        {
            EventManager.GetInstance.RemoveEventListener(failEvent, failCallBack);
            EventManager.GetInstance.RemoveEventListener(successEvent, successCallBack);
        }
    }


}

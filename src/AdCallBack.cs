/*
 * Keeps a callback object across scenes, starts the launch counter, and turns a video result
 * string into the "{name}_video_success" event.
 */
using UnityEngine;

public class AdCallBack : MonoBehaviour {

    public static bool hasInit = false;
    void Start () {
        // Later copies are kept rather than destroyed; OnStart guards itself, so they do not count
        // again.
        if(!hasInit){
            DontDestroyOnLoad(this.gameObject);
            hasInit = true;
        }
        RuleFirstRunTime.OnStart();
	}

    private void VideoCallback(string info){
        Debug.Log(" video call back name:"+info);
        EventManager.GetInstance.DispatchEvent(info + "_video_success", null);
    }

}

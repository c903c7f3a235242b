/*
 * Counts app launches in PlayerPrefs once per process and records the time the count was taken.
 */
using UnityEngine;

public class RuleFirstRunTime  {
    private static float start_time;
    private static int run_times;
    private static bool isrun = false;

    public static void OnStart(){
        if(isrun)
            return;
        isrun = true;
        Debug.Log("rule first run.");
        // GetInt returns 0 for a missing key, so the first launch stores 1; isrun stops repeated
        // OnStart calls from counting again in the same session.
        run_times = PlayerPrefs.GetInt("run_times");
        run_times += 1;
        PlayerPrefs.SetInt("run_times",run_times);
        start_time = Time.time;
    }

    public static void OnRun(){
    }
}

/// <summary>
/// The revive video of a game: watched revives, else the fail screen.
/// </summary>
public class AdEvent_RollBall
{
    public static void initEvent()
    {
        ADManager.Instance.AddEventListener(EventArg.EventType.Video, "level_fail_mfzs", onReLive, ShowFail);
    }

    static void onReLive(object sender)
    {
        EventManager.GetInstance.DispatchEvent("onReLive", null);
    }

    static void ShowFail(object sender)
    {
        EventManager.GetInstance.DispatchEvent("ShowFail", null);
    }
}

/// <summary>
/// JumpBall revives through the same video events as RollBall.
/// </summary>
public class AdEvent_JumpBall
{
    public static void initEvent()
    {
        AdEvent_RollBall.initEvent();
    }
}

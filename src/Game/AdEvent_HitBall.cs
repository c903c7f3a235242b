namespace Game.HitBall.Scripts
{
    /// <summary>
    /// HitBall revives through the same video events as RollBall.
    /// </summary>
    public class AdEvent_HitBall
    {
        public static void initEvent()
        {
            AdEvent_RollBall.initEvent();
        }
    }
}

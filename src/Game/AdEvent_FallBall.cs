namespace Game.FallBall.Game.Scripts
{
    /// <summary>
    /// FallBall revives through the same video events as RollBall.
    /// </summary>
    public class AdEvent_FallBall
    {
        public static void initEvent()
        {
            AdEvent_RollBall.initEvent();
        }
    }
}

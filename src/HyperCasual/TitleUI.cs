namespace HyperCasual
{
    /// <summary>
    /// Title screen of a level: the revive video.
    /// </summary>
    public class TitleUI : SingletonMonoBehaviour<TitleUI>
    {
        public bool isAdReady()
        {
            return ADManager.Instance.IsAdReadySync("level_fail_mfzs");
        }

        public void OpenVideo()
        {
            ADManager.Instance.OpenAd("level_fail_mfzs");
        }
    }
}

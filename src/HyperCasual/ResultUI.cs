using UnityEngine;

namespace HyperCasual
{
    /// <summary>
    /// Result screen of a level: adds the gold won to the saved total, once or multiplied by an ad.
    /// </summary>
    public class ResultUI : SingletonMonoBehaviour<ResultUI>
    {
        public int gold;
        public GameObject giftButton;

        public void SetGold()
        {
            AddGold(1);
        }

        public void Doublegoldcoins()
        {
            AddGold(2);
        }

        public void Fivegoldcoins()
        {
            AddGold(5);
        }

        public void SetGiftButton(bool value)
        {
            giftButton.SetActive(value);
        }

        void AddGold(int times)
        {
            PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold", 0) + gold * times);
        }
    }
}

/*
 * Forwards reward and revive button actions to the ResultUI and TitleUI singletons. Each public
 * method makes a single call on the matching UI object, and this class keeps no state of its own
 * for those calls.
 */
using HyperCasual;
using UnityEngine;
using UnityEngine.UI;

public class AdButtonManager : MonoBehaviour
{
    /// <summary>
    /// Returns the stored instance, or constructs one with new when none is stored; nothing in this
    /// class assigns it any other way.
    /// </summary>
    public static AdButtonManager Instance{
		get{
			if(_instance == null){
               _instance = new AdButtonManager ();
			}
			return _instance;
		}
	}

    private static AdButtonManager _instance;

    public bool level_fail = false;


    public void level_failOw(){
        
    }


    public void Doublegoldcoins(){
        SingletonMonoBehaviour<ResultUI>.Instance.Doublegoldcoins();
    }

    public void Fivegoldcoins(){
        SingletonMonoBehaviour<ResultUI>.Instance.Fivegoldcoins();
    }

    public void IsDoublegoldcoins(){
        SingletonMonoBehaviour<ResultUI>.Instance.SetGold();
    }

    public void IsFuHuo(){
        SingletonMonoBehaviour<TitleUI>.Instance.isAdReady();
    }

    public void FuHuoChenggong(){
        SingletonMonoBehaviour<TitleUI>.Instance.OpenVideo();
    }

    public void setGiftButton(bool value){
        SingletonMonoBehaviour<ResultUI>.Instance.SetGiftButton(value);
    }
}

/*
 * Keeps a single IconManager alive across scene loads, creating it on a new GameObject the first
 * time it is requested. Awake registers the first instance and destroys later copies. Dispose
 * clears the registration so the next one to wake takes over.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IconManager : MonoBehaviour
{
    /// <summary>
    /// Made on a new GameObject, whose Awake registers it, while no IconManager has woken.
    /// </summary>
    public static IconManager Instance{
		get{
			if(_instance == null){
               _instance = new GameObject ("IconManager").AddComponent<IconManager> ();
			}
			return _instance;
		}
	}

    private static IconManager _instance;
    private static bool isExist = false;
    /// <summary>
    /// Six slots, matching the six button fields and the six click-id fields.
    /// </summary>
    int designIconCount = 6;
    /// <summary>
    /// The click ids run from 1 for slot 02 up to 5 for slot 06; m_clickID01 has no initializer and
    /// so starts at 0.
    /// </summary>
    private int m_clickID02 = 1;
    private int m_clickID03 = 2;
    private int m_clickID04 = 3;
    private int m_clickID05 = 4;
    private int m_clickID06 = 5;
    private Button m_iconBtn01;
    private Button m_iconBtn02;
    private Button m_iconBtn03;
    private Button m_iconBtn04;
    private Button m_iconBtn05;
    private Button m_iconBtn06;
    private RectTransform m_topIconRoot;
    private RectTransform m_bottomIconRoot;
    private List<int> m_iconIndexUnused;
    private int iconCount;
    private int m_clickID01;
    private bool isInit = false;

    /// <summary>
    /// AddComponent in Instance runs this Awake at once, so _instance is already this component
    /// when the getter assigns the same value.
    /// </summary>
    void Awake(){
        if(!isExist){
            DontDestroyOnLoad(gameObject);
            isExist = true;
            _instance = this;
        }else{
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// After this, the next Instance access builds a fresh GameObject and component, even if the
    /// old one is still alive.
    /// </summary>
    public static void Dispose(){
        isExist = false;
        _instance = null;
    }

    // Use this for initialization
    void Start () {
	}

	void initIconImage(){
	}
	
	void SetSprite(int btnID, int index){
	}

	void ShowIcon(bool isShowTop, bool isShowBottom){
	}

	public void OpenIcons(){

	}

	public void CloseIcons(){

	}

	void OnBtnClicked01(){

	}

	void OnBtnClicked02(){

	}

	void OnBtnClicked03(){

	}

	void OnBtnClicked04(){

	}

	void OnBtnClicked05(){

	}

	void OnBtnClicked06(){

	}

	void updateIconFromList(int btnIndex, int clickID){
	}
}

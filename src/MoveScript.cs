/*
 * Runs a level on the player object. Start dresses the road and background at random, finds the
 * start and finish markers, and begins at once when UIManager.beginGame is set; otherwise a tap
 * above a bottom band begins 0.2 s later. Each Update moves the object and the "Camera Parent"
 * forward, reports progress as "GamePer" and lets the player drag the "Sphere" child within the
 * track. TriggerBall's "GameOver" plays the death effect and, a second later, offers a revive or
 * the fail screen; "onReLive" puts everything back. overGame is the end state every step reads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using FairyGUI;

public class MoveScript : MonoBehaviour {

    /// <summary>
    /// Static, shared by all instances. BeginGame sets it true and a revive sets it false, allowing
    /// one revive per run; showDieOver sets it true again when the fail screen is shown.
    /// </summary>
    public static bool canRevive = true;

    Transform ball;
    GameObject cameraParent;
    Vector3 cameraOffset;
    float offsetZ;

    /// <summary>
    /// True while the run advances; set by BeginGame and Relive.
    /// </summary>
    private bool isGame = false;
    /// <summary>
    /// World offset from the pointer's projected point to the ball at press time. Dragging keeps
    /// this grip offset instead of snapping the ball to the finger.
    /// </summary>
    private Vector3 offset;
    /// <summary>
    /// Screen position of the ball; only its z, the depth from the camera, is reused to project the
    /// pointer back into the world.
    /// </summary>
    private Vector3 targetScreenPoint;
    private bool isClick = false;
    /// <summary>
    /// Forward drag amount taken from the projected point's world y; the ball's local z becomes
    /// oriZ + finalZ × 1.5.
    /// </summary>
    private float finalZ;
    /// <summary>
    /// The ball's local z when the current drag anchor was taken.
    /// </summary>
    private float oriZ;
    private Vector3 movePos = new Vector3();
    /// <summary>
    /// World z of the start and finish markers; progress is (ball z - startZ) / (finishZ - startZ)
    /// × 100.
    /// </summary>
    private float startZ;
    private float finishZ;
    private float finalX;

    private bool isLive = false;
    /// <summary>
    /// 0 while running. 1 once the finish is passed or the ball was hit: dragging stops, but
    /// forward motion goes on. 2 when stopped: Update does nothing.
    /// </summary>
    private int overGame = 0;
    private Vector3 startPosition;

    GameObject start;
    GameObject finish;

    /// <summary>
    /// Set when the drag is clamped at a track edge, so the anchor is retaken in the same frame.
    /// </summary>
    private bool isOutLine = false;

    void Start()
    {
        Input.multiTouchEnabled = false;

        string[] bgArr = { "96,176,241", "236,168,72", "236,104,77", "128,229,198", "203,87,212" };
        string[] bgArr1 = { "96,176,241", "236,168,72", "236,104,77", "203,87,212" };
        string[] bgArr2 = { "96,176,241", "236,168,72" };
        string[] bgArr3 = { "236,168,72", "236,104,77", "203,87,212" };

        // The road is looked up under three names in turn and given texture road(rand + 1) from
        // Resources.
        GameObject platfrom = GameObject.Find("Level" + PlayerPrefs.GetInt("Level", 1) + "/Platfrom");
        int rand = (int)UnityEngine.Random.Range(0f, 3f);

        if(platfrom != null)
        {
            platfrom.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>("Texture/road" + (rand + 1));
        }
        else if (GameObject.Find("GameObject/platfrom") != null)
        {
            platfrom = GameObject.Find("GameObject/platfrom");
            platfrom.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>("Texture/road" + (rand + 1));
        }
        else
        {
            platfrom = GameObject.Find("platform");
            platfrom.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>("Texture/road" + (rand+1));
        }


        // rand also picks the background palette: 1 uses bgArr and 2 uses bgArr1; with 0 the
        // camera keeps its color. Each entry is "R,G,B" in 0–255, split and divided by 255, so
        // "96,176,241" becomes about (0.376, 0.690, 0.945).
        if (rand == 1)
        {
            int first = (int)UnityEngine.Random.Range(0f, 4f);
            String[] bg_Color = bgArr[first].Split(',');
            Camera.main.backgroundColor = new Color(float.Parse(bg_Color[0]) / 255f, float.Parse(bg_Color[1]) / 255f, float.Parse(bg_Color[2]) / 255f);
        }        
        else if (rand == 2)
        {
            int first = (int)UnityEngine.Random.Range(0f, 4f);
            String[] bg_Color = bgArr1[first].Split(',');
            Camera.main.backgroundColor = new Color(float.Parse(bg_Color[0]) / 255f, float.Parse(bg_Color[1]) / 255f, float.Parse(bg_Color[2]) / 255f);
        }         
        else if (rand == 3)
        {
            int first = (int)UnityEngine.Random.Range(0f, 4f);
            String[] bg_Color = bgArr2[first].Split(',');
            Camera.main.backgroundColor = new Color(float.Parse(bg_Color[0]) / 255f, float.Parse(bg_Color[1]) / 255f, float.Parse(bg_Color[2]) / 255f);
        }   
        else if(rand == 4)
        {
            int first = (int)UnityEngine.Random.Range(0f, 4f);
            String[] bg_Color = bgArr3[first].Split(',');
            Camera.main.backgroundColor = new Color(float.Parse(bg_Color[0]) / 255f, float.Parse(bg_Color[1]) / 255f, float.Parse(bg_Color[2]) / 255f);
        }       

        // A marker named "Start" is preferred over "start"; the same holds for Finish below.
        if (GameObject.Find("Start") != null)
        {
            start = GameObject.Find("Start");
        }
        else
        {
            start = GameObject.Find("start");
        }

        if (GameObject.Find("Finish") != null)
        {
            finish = GameObject.Find("Finish");
        }
        else
        {
            finish = GameObject.Find("finish");
        }

        cameraParent = GameObject.Find("Camera Parent");

        GameObject.Find("LevelNo").GetComponent<TextMesh>().text = "关卡" + PlayerPrefs.GetInt("Level", 1);
        offsetZ = this.gameObject.transform.position.z - cameraParent.transform.position.z;
        cameraOffset = cameraParent.transform.position;
        // The Sphere is what gets dragged and whose z measures progress, while this object carries
        // it forward.
        ball = this.gameObject.transform.Find("Sphere");

        startZ = start.transform.position.z;
        finishZ = finish.transform.position.z;
        Debug.Log("dddddddddddddddddddddddd");

        EventManager.GetInstance.AddEventListener("GameOver", GameOver);
        EventManager.GetInstance.AddEventListener("onReLive", Relive);

        // The flag is cleared once used, so a later Start begins on its own only if it is set
        // again.
        if(UIManager.beginGame)
        {
            BeginGame();
            UIManager.beginGame = false;
        }
    }

    void BeginGame()
    {
        isGame = true;
        // Restores the one revive allowed per run; "GameBegin" notifies other listeners.
        canRevive = true;
        EventManager.GetInstance.DispatchEvent("GameBegin", null);
    }

    private void OnDestroy()
    {
        Debug.Log("aaaaaaaaaaaaaaaaaaaaaaa");
        // Removing the listeners keeps the shared EventManager from calling into a destroyed
        // object.
        EventManager.GetInstance.RemoveEventListener("GameOver", GameOver);
        EventManager.GetInstance.RemoveEventListener("onReLive", Relive);
    }


    private void Relive(object _data)
    {

        Debug.Log("Relive");
        isGame = true;
        isLive = true;
        isClick = false;
        // overGame 0 re-enables dragging and the end checks. canRevive false leaves only the fail
        // screen for the next death.
        overGame = 0;
        canRevive = false;

        this.gameObject.transform.Find("Sphere").Find("posui").GetComponent<Animation>().Play("stop");
        // colorTag "color0" makes TriggerBall skip its color check until the ball passes a new
        // color object; the fragment textures are cleared to match.
        ball.GetComponent<TriggerBall>().colorTag = "color0";

        int count = ball.transform.Find("posui").childCount;
        for (int i = 0; i < count; i++)
        {
            ball.transform.Find("posui").GetChild(i).GetComponent<MeshRenderer>().material.mainTexture = null;
        }
        // The run resumes from these fixed local positions, not from where it ended: object at z
        // -21.7, ball centred on it, camera parent at z -32.57.
        this.gameObject.transform.localPosition = new Vector3(0, 0, -21.7f);
        ball.transform.localPosition = new Vector3(0, 0, 0);
        cameraParent.transform.localPosition = new Vector3(0, 0, -32.57f);

        this.gameObject.transform.Find("Sphere").Find("Trails ").gameObject.SetActive(true);


        // Added back because GameOver removes its own listener.
        EventManager.GetInstance.AddEventListener("GameOver", GameOver);
    }

    private void GameOver(object _data)
    {
        // A run that is already ending ignores further hits, since TriggerBall dispatches on every
        // qualifying trigger.
        if(overGame == 1)
        {
            return;
        }
        Debug.Log("GameOver");

        ADManager.Instance.ShockPhone();

        // FightUI plays its transition on "showFightAnimation". The listener is removed so this
        // death is the only one handled until Relive adds it back.
        EventManager.GetInstance.DispatchEvent("showFightAnimation", null);

        EventManager.GetInstance.RemoveEventListener("GameOver", GameOver);
        cameraParent.transform.Find("Main Camera").GetComponent<Animator>().enabled = true;
        overGame = 1;

        this.gameObject.transform.Find("Sphere").Find("Trails ").gameObject.SetActive(false);
        this.gameObject.transform.Find("Sphere").Find("posui").GetComponent<Animation>().Play("play");
        // The death effect gets one second before showDieOver decides what follows.
        Timers.inst.Add(1, 1, showDieOver);
    }

    void showDieOver(object param = null)
    {
        // 2 stops Update entirely while the relive or fail screen is up.
        overGame = 2;
        // A revive is offered only if none was used this run and UIManager.adArr lists
        // "level_fail_mfzs", the ad ReliveUI opens. The payload is the progress percentage.
        if (canRevive && UIManager.adArr.IndexOf("level_fail_mfzs") != -1)
        {
            EventManager.GetInstance.DispatchEvent("ShowReLive", (int)((ball.position.z - startZ) / (finishZ - startZ) * 100f));
        }
        else
        {
            // Reset so the next run starts with a revive allowed.
            canRevive = true;
            Debug.Log("ShowFail and canRevive is:" + canRevive);
            EventManager.GetInstance.DispatchEvent("ShowFail", null);
        }

        // The best progress per scene is kept under the scene name + "Per", capped at 100. With 40
        // saved, dying at 55% stores 55; a value of 130 stores 100. FightUI reads this key to
        // place maxPer.
        if ((int)((ball.position.z - startZ) / (finishZ - startZ) * 100f) > PlayerPrefs.GetInt(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "Per", 0))
        {
            if((int)((ball.position.z - startZ) / (finishZ - startZ) * 100f) > 100)
            {
                PlayerPrefs.SetInt(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "Per", 100);
            }
            else
            {
                PlayerPrefs.SetInt(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "Per", (int)((ball.position.z - startZ) / (finishZ - startZ) * 100f));
            }
        }
    }

    /// <summary>
    /// Scheduled one second after the finish is passed, so the ball keeps moving for that second
    /// and then freezes.
    /// </summary>
    void stopBall(object param = null)
    {
        overGame = 2;
    }

    void Update()
    {
        // Also idle while Time.timeScale is 0, as when an exit pop-up is shown.
        if(overGame == 2 || Time.timeScale == 0)
        {
            return;
        }

        if (!isGame && Input.GetMouseButtonDown(0))
        {
            // Height of the bottom band in screen pixels, with Unity's origin at the bottom:
            // 234/1136 of screen height when AndroidManager.GetIconCount() is 4 or more, else
            // 104/1136. In integer math on a 1920-pixel screen, 234 × 1920 / 1136 = 395 and 104 ×
            // 1920 / 1136 = 175. Taps below the band do not begin the run.
            if (AndroidManager.GetIconCount() >= 4)
            {
                if (Input.mousePosition.y < 234 * Screen.height / 1136)
                {
                    return;
                }
            }
            else
            {
                if(Input.mousePosition.y < 104 * Screen.height / 1136)
                {
                    return;
                }
            }
            // The same press also falls through to start a drag below; begin itself runs 0.2 s
            // later.
            Invoke("begin", 0.2f);
        }

        if (isGame)
        {
            // Sent every frame during play; FightUI moves its bar from it and stops listening once
            // it reaches 100.
            EventManager.GetInstance.DispatchEvent("GamePer", (int)((ball.position.z - startZ) / (finishZ - startZ) * 100f));

            // Both move 0.07 units per frame along local z, so the ball and camera keep their
            // separation; distance per second follows the frame rate.
            this.gameObject.transform.Translate(new Vector3(0, 0, 0.07f));
            cameraParent.transform.Translate(new Vector3(0, 0, 0.07f));

            // Passing 100% ends the run: overGame 1 stops dragging at once, and stopBall sets 2 a
            // second later.
            if ((ball.position.z - startZ) / (finishZ - startZ) * 100f > 100 && overGame == 0)
            {
                overGame = 1;
                Timers.inst.Add(1, 1, stopBall);
            }
        }

        // Everything below handles dragging and is skipped while the run is ending.
        if (overGame == 1)
        {
            return;
        }
        
        if (Input.GetMouseButtonDown(0))
        {
            isClick = true;
            // On press, the code takes the ball's screen depth and the pointer-to-ball offset at
            // that depth, with oriZ as the anchor for forward drag.
            targetScreenPoint = cameraParent.transform.Find("Main Camera").GetComponent<Camera>().WorldToScreenPoint(ball.position);
            offset = ball.position - cameraParent.transform.Find("Main Camera").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z));
            oriZ = ball.localPosition.z;
        }

        if (isClick)
        {
            Vector3 nearScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z);
            Vector3 currentPosition = cameraParent.transform.Find("Main Camera").GetComponent<Camera>().ScreenToWorldPoint(nearScreenPoint);

            // The pointer projected at the ball's depth, plus the offset, gives the ball's target;
            // its x is used directly.
            finalX = (currentPosition + offset).x;
            

            // Track width depends on forward position. Where local z is above 0, x stays within
            // ±4.5. Behind 0 the limit narrows to 4.3 + z × 0.65 / 4.5, so z -4.5 gives ±3.65.
            // This z uses finalZ from the previous frame, since finalZ is updated only below.
            if (oriZ + finalZ * 1.5f > 0)
            {
                if (finalX > 4.5f)
                {
                    isOutLine = true;
                    finalX = 4.5f;
                }
                if (finalX < -4.5f)
                {
                    isOutLine = true;
                    finalX = -4.5f;
                }
            }
            else
            {
                if (finalX > 4.3f + (oriZ + finalZ * 1.5f) * 0.65f / 4.5f)
                {
                    isOutLine = true;
                    finalX = 4.3f + (oriZ + finalZ * 1.5f) * 0.65f / 4.5f;
                }
                if (finalX < -4.3f - (oriZ + finalZ * 1.5f) * 0.65f / 4.5f)
                {
                    isOutLine = true;
                    finalX = -4.3f - (oriZ + finalZ * 1.5f) * 0.65f / 4.5f;
                }
            }

            // The projected world y becomes the forward drag; × 1.5 amplifies it, and the result
            // is clamped to local z between -4.5 and 26.6.
            finalZ = (currentPosition + offset).y;

            movePos.x = finalX;
            movePos.y = 0;
            movePos.z = oriZ + finalZ * 1.5f;

            if (movePos.z < -4.5f)
            {
                movePos.z = -4.5f;
            }

            if (movePos.z > 26.6f)
            {
                movePos.z = 26.6f;
            }

            ball.localPosition = movePos;

            // After a clamp, the anchor is retaken from the clamped position, so moving back
            // toward the track responds at once without first undoing the overshoot.
            if (isOutLine)
            {
                isOutLine = false;
                targetScreenPoint = cameraParent.transform.Find("Main Camera").GetComponent<Camera>().WorldToScreenPoint(ball.position);
                offset = ball.position - cameraParent.transform.Find("Main Camera").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z));
                oriZ = ball.localPosition.z;
            }
        }

        // Release ends the drag; the ball stays where it was left.
        if (Input.GetMouseButtonUp(0))
        {
            isClick = false;
        }
    }

    void begin()
    {
        // A second tap within the delay has invoked begin again; the game begins once.
        if (isGame)
        {
            return;
        }
        BeginGame();
    }

    void onSuccess(object param = null)
    {
        overGame = 2;
    }
}

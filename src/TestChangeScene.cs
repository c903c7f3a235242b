using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestChangeScene : MonoBehaviour
{

    private int index = 1;
    // Start is called before the first frame update
    void Start()
    {
        // Kept across scene loads so the timer keeps firing.
        DontDestroyOnLoad(this.gameObject);
        SceneManager.LoadScene(index);
        // Fires every 5 seconds, 50 times, loading build indices 2 to 51.
        Timers.inst.Add(5,50,changeScene);
    }

    void changeScene(object param)
    {
        index++;
        SceneManager.LoadScene(index);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}

/*
 * Collision rules for the ball. A trigger tagged "Enemy" dispatches "GameOver". One whose name
 * contains "color" becomes the ball's colorTag and repaints every posui child with the texture of
 * that name. Any other trigger ends the game once a color is taken and its tag differs from
 * colorTag, except objects named Finish, finish, line, Quad or Platfrom.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class TriggerBall : MonoBehaviour {

    public string colorTag = "color0";

    void Start()
    {
        
    }

    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        // The pattern matches anywhere in the name, so "color2" and "bigcolor" both count as color
        // objects.
        Regex re = new Regex("color");
        if (other.tag == "Enemy")
        {
            EventManager.GetInstance.DispatchEvent("GameOver", null);
        }
        else if (re.IsMatch(other.name))
        {
            colorTag = other.name;
            int count = this.transform.Find("posui").childCount;
            for (int i = 0; i < count; i++)
            {
                this.transform.Find("posui").GetChild(i).GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>("Texture/" + other.name);
            }
        }
        else if (other.name != "Finish" && other.name != "finish" && other.name != "line" && other.name != "Quad" && other.name != "Platfrom" && colorTag != "color0" && colorTag != other.tag)
        {
            Debug.Log(other.name);
            EventManager.GetInstance.DispatchEvent("GameOver", null);
        }
    }
}

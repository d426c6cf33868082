/*
 * Keeps the round score and the best score in static fields shared across scenes. Start loads the
 * best from PlayerPrefs, and setUIScore raises it to the score before printing the score.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {
    
    public static int score = 0;
    public static int highScore = 0;

    // Use this for initialization
    void Start()
    {
        highScore = PlayerPrefs.GetInt(GetComponentInParent<KeyPre>().highScore);
    }
   
    public void setUIScore()
    {
        if(highScore < score)
        {
            highScore = score;
        }
        GetComponent<Text>().text = "" + score;
    }
}

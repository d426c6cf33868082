/*
 * Sets a target of 300 frames per second, keeps a smoothed frame time and draws it as milliseconds
 * and frames per second; the static fps lets other code read the latest value.
 */
using UnityEngine;

public class Fps : MonoBehaviour
{

    float deltaTime = 0.0f;
    public static float fps = 0;

    void Awake()
    {
        Application.targetFrameRate = 300;
    }

    void Start()
    {
    }

    void Update()
    {
        // A moving average with a 0.1 weight: 0.016 followed by a frame of 0.026 gives 0.017.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 200, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}

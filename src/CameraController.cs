using UnityEngine;

/// <summary>
/// Follows the ball downward only, never upward, while narrowing the field of view once play
/// starts.
/// </summary>
public class CameraController : MonoBehaviour
{
    public GameObject player;
    Vector3 offset;
    Vector3 target;

    float filewOfview = 160;
  


    void Start()
    {
        offset = new Vector3(0, 2f, -5f);
       
    }

    void setfileCameraPlay()
    {
        if (GetComponentInParent<ScenePlayController>().isMoveCamera)
        {
            if (filewOfview > 75)
            {
                // At 150 degrees per second, 160 narrows to 75 in about 0.57 seconds.
                filewOfview -= Time.deltaTime * 150;
                GetComponent<Camera>().fieldOfView = filewOfview;
            }
            else
            {
                filewOfview = 75;
                GetComponent<Camera>().fieldOfView = filewOfview;
            }
        }
    }
    void LateUpdate()
    {
        setfileCameraPlay();
        float temp = (player.transform.position + offset).y - 0.25f;
        // Bounces never lift the camera; it moves only when the ball's target is lower.
        if (temp < transform.position.y)
        {
            transform.position = new Vector3(0, temp, -5f);
        }

    }
}

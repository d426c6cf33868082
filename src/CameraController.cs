/*
 * Follows the ball downward only and, once play starts, narrows the field of view from 160 to 75.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject player;
    Vector3 offset;
    Vector3 target;

    float fieldOfView = 160;
  


    void Start()
    {
        offset = new Vector3(0, 2f, -5f);
       
    }

    void setFieldOfViewPlay()
    {
        if (GetComponentInParent<ScenePlayController>().isMoveCamera)
        {
            if (fieldOfView > 75)
            {
                // The view narrows at 150 degrees per second, so it reaches 75 in about 0.57
                // seconds.
                fieldOfView -= Time.deltaTime * 150;
                GetComponent<Camera>().fieldOfView = fieldOfView;
            }
            else
            {
                fieldOfView = 75;
                GetComponent<Camera>().fieldOfView = fieldOfView;
            }
        }
    }
    void LateUpdate()
    {
        setFieldOfViewPlay();
        float temp = (player.transform.position + offset).y - 0.25f;
        // The target is the ball's y plus 1.75. The camera only ever moves down, so bounces don't
        // lift it.
        if (temp < transform.position.y)
        {
            transform.position = new Vector3(0, temp, -5f);
        }

    }
}

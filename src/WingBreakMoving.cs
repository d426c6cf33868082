/*
 * Swings an object back and forth around the y axis each physics step while isMoving is set. It
 * turns at speed degrees per second between minRadius and maxRadius.
 */
using UnityEngine;

public class WingBreakMoving : MonoBehaviour {
    public bool isMoving = false;
    [HideInInspector]
    public float minRadius = 0;
    [HideInInspector]
    public float maxRadius = 0;
    float step;
    const int wingSize = 30;
    [HideInInspector]
    public float speed;
    /* setting wing break */
    [HideInInspector]
    public int direct = 1;

    void FixedUpdate()
    {
        Moving();
    }

    void Moving()
    {
        step = speed * Time.deltaTime;
        if (isMoving)
        {


            // wingSize / 2 is integer 15. The swing reverses once maxRadius lies within 15 degrees
            // of the yaw; for example, with maxRadius 90 and yaw 80, 95 > 90 and 65 < 90. It turns
            // forward again below minRadius.
            if (transform.rotation.eulerAngles.y + wingSize / 2 > maxRadius && transform.rotation.eulerAngles.y - wingSize / 2 < maxRadius)
            {
                direct = -1;
            }
            else if (transform.rotation.eulerAngles.y < minRadius)
            {
                direct = 1;
            }

            transform.Rotate(new Vector3(0, direct * step, 0));
        }
    }
}

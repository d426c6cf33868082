/*
 * Turns this object around the vertical axis while the ScenePlayController on a parent allows it.
 * A or D held down turns it by 4 degrees a frame, so keyboard speed depends on the frame rate. A
 * finger drag turns it by its horizontal movement divided by 1.2.
 */
using UnityEngine;


public class RotateWing : MonoBehaviour
{
    public GameObject ballJump;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (GetComponentInParent<ScenePlayController>().allowRotate)
        {
            Touch(1);
            pcMoving(1);
        }
    }

    void pcMoving(int dir)
    {
        if (Input.GetKey(KeyCode.A))
        {
            transform.Rotate(new Vector3(0f, dir * 4, 0f));
        }
        if (Input.GetKey(KeyCode.D))
        {
            transform.Rotate(new Vector3(0f, -dir * 4, 0f));
        }
    }

    void Touch(int dir)
    {
        int tCount = Input.touchCount;

        if (tCount > 0)
        {
            for (int i = 0; i < tCount; i++)
            {
                Touch t = Input.GetTouch(i);
                switch (t.phase)
                {
                    case TouchPhase.Began:
                        break;

                    case TouchPhase.Moved:
                        // Every moving touch adds its own turn, so two fingers dragging the same
                        // way turn it twice as fast. For example, a drag of 12 pixels turns it by
                        // 10 degrees.
                        Vector2 positionDelta = t.deltaPosition / 1.2f;
                        // The direction flag flips the sign. Update always passes 1, so a
                        // rightward drag gives a negative turn.
                        if (dir > 0)
                        {
                            transform.Rotate(new Vector3(0f, -positionDelta.x, 0f));
                        }
                        else
                        {
                            transform.Rotate(new Vector3(0f, positionDelta.x, 0f));
                        }

                        break;

                    case TouchPhase.Stationary:
                        break;

                    case TouchPhase.Ended:
                        break;

                    case TouchPhase.Canceled:
                        break;
                }

            }
        }
    }
}

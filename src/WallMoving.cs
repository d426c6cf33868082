/*
 * Moves a wall each physics step while isMove is set and the referenced ball is not game over.
 * moveCase 0 slides the wall out along one of four directions chosen by rdRot and back to its
 * local origin. moveCase 1 spins it around y, and any other value leaves it still.
 */
using UnityEngine;

public class WallMoving : MonoBehaviour {

    public bool isMove = false;
    float time = 0.5f;
    float step;
    bool isGameover = false;
    public int moveCase; // 0 : move in and out, 1 : rotate, 2 : none,
    public BallJumping ballJump;
    [HideInInspector]
    public float rotateSpeed;
    public float speed;
    public int[] rot = { 0, 90, 180, 270 };
    public int rdRot = 0;
    // Use this for initialization
    void Start () {
		
	}
	
    void FixedUpdate()
    {
        Moving();
    }

    void Moving()
    {
        

        if (isMove == true && ballJump.isGameOver == false)
        {
            if (moveCase == 0)
            {
                // rdRot 0 to 3 picks +x, -z, -x or +z at 0.8 units; any other value does not move
                // the wall.
                switch (rdRot)
                {
                    case 0:
                        MoveInOut(new Vector3(0.8f, 0, 0), Vector3.zero);
                        break;
                    case 1:
                        MoveInOut(new Vector3(0, 0, -0.8f), Vector3.zero);
                        break;
                    case 2:
                        MoveInOut(new Vector3(-0.8f, 0, 0), Vector3.zero);
                        break;
                    case 3:
                        MoveInOut(new Vector3(0, 0, 0.8f), Vector3.zero);
                        break;
                }
            }
            else if (moveCase == 1)
            {
                Rotate();
            }
        }
    }

    /// <summary>
    /// time starts at 0.5. For 0.5 s the wall moves toward vin, for the next 1 s toward vout, then
    /// one step resets time to 0.5 without moving. step is speed times deltaTime; for example,
    /// speed 2 with a 0.02 s step moves 0.04 units.
    /// </summary>
    void MoveInOut(Vector3 vin, Vector3 vout)
    {
        step = speed * Time.deltaTime;
        time -= Time.deltaTime;
        if (time > 0)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, vin, step); // wall move out
        }
        else if (time <= 0 && time > -1)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, vout, step); // wall move in
        }
        else
        {
            time = 0.5f;
        }
    }
    void Rotate()
    {
        // The angle is not scaled by deltaTime, so rotateSpeed is degrees per fixed step.
        transform.Rotate(new Vector3(0, rotateSpeed, 0));
    }
}

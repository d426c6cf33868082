/*
 * Drives a ball bouncing down a stacked tower. Triggers between layers build a streak and add
 * score, and collisions either bounce the ball, smash a layer or start the second-chance and
 * game-over flow. The comboo counter is the shared state: OnTriggerEnter raises it,
 * OnCollisionEnter reads it to choose a smash or a plain bounce and then resets it, and Comboo
 * recolors the ball's effects from it on every physics step. A "reve" trigger starts a timed
 * falling mode that lowers the bounce speed and lets plain bounces fly the layer's wings, and
 * setTextFallingUI counts it down.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallJumping : MonoBehaviour
{
    public GameObject cam;
    int comboo;
    public bool isGameOver;
    public bool FallingMode;

    public float timeFalling;
    public Text reveText;
    public ScoreManager scoreText;
    int nDestroy;
    /// <summary>
    /// Duration granted by the next "reve" pickup; it grows by one second per pickup up to 20.
    /// </summary>
    float nextFallingTime = 5;

    [HideInInspector]
    public GameObject cylender;

    void Start()
    {
     
    }

    /// <summary>
    /// Launches every wing under wingParent, tinting each with the combo color when isComboo is
    /// set. It then removes the children of two of wingParent's siblings and hides the wall
    /// sibling.
    /// </summary>
    void FlyWings(GameObject wingParent, bool isComboo)
    {
        for (int i = 0; i < wingParent.transform.childCount; i++)
        {
            wingParent.transform.GetChild(i).GetComponent<WingController>().FLy();
            if (isComboo)
            {
                wingParent.transform.GetChild(i).GetChild(0).GetComponent<MeshRenderer>().material.color = GetComponentInParent<KeyPre>().defautCombooColor;
            }
        }
        Transform wingBreaks = wingParent.transform.parent.GetChild(3).transform;
        for (int i = 0; i < wingBreaks.childCount; i++)
        {
            // Deactivating first hides the object in this frame, because Destroy only takes effect
            // at the end of the frame.
            wingBreaks.GetChild(i).gameObject.SetActive(false);
            Destroy(wingBreaks.GetChild(i).gameObject);
        }

        Transform effectFlyWing = wingParent.transform.parent.GetChild(5).transform;
        for (int i = 0; i < effectFlyWing.childCount; i++)
        {
            effectFlyWing.GetChild(i).gameObject.SetActive(false);
            Destroy(effectFlyWing.GetChild(i).gameObject);
        }

        Transform wall = wingParent.transform.parent.GetChild(1).transform;
        wall.gameObject.SetActive(false);
    }

    private void OnCollisionEnter(Collision c)
    {
        // Once the game-over UI is showing, further hits are ignored.
        if (GetComponentInParent<ScenePlayController>().UiGameOver.activeSelf)
            return;
        if(c.gameObject.tag == "wall")
        {
            cylender = c.transform.parent.parent.gameObject;
            // With a streak of three or more, the ball passes through a wall by hiding the wall's
            // parent. With a shorter streak, the hit costs a life.
            if(comboo >= 3)
            {
                c.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                DetectSecondChange();
                comboo = 0;
            }
        }
        else
        {
            if (comboo >= 3)
            {
                // A streak of three or more smashes the layer that was hit, even one tagged
                // "break", because this branch returns before the death check.
                GameObject wingparent = c.transform.parent.parent.parent.GetChild(2).gameObject;
                FlyWings(wingparent, true);

                if (!FallingMode)
                {
                    GetComponent<Rigidbody>().velocity = new Vector3(0, 6.0f, 0);
                }
                else
                {
                    GetComponent<Rigidbody>().velocity = new Vector3(0, 5f, 0);
                }
                comboo = 0;
                transform.GetChild(3).GetComponent<MeshRenderer>().material.color = GetComponentInParent<KeyPre>().defautBallColor;

                GetComponentInParent<ScenePlayController>().PlayAudio(0);
                GetComponentInParent<ScenePlayController>().Comboo();
                return;
            }

         
            // && binds tighter than ||. Any "break" hit is deadly, and a "wing" hit is deadly only
            // when that wing's first child has the death color.
            if (c.gameObject.tag == "break" || c.gameObject.tag == "wing" && c.transform.parent.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().material.color == GetComponentInParent<KeyPre>().defaultDeathColor)
            {
                cylender = c.transform.parent.parent.parent.gameObject;
                DetectSecondChange();
                comboo = 0;
                return;
            }
            cylender = c.transform.parent.parent.parent.gameObject;

            // A plain bounce is 6 units per second upward, or 5 in falling mode.
            if (!FallingMode)
            {
                GetComponent<Rigidbody>().velocity = new Vector3(0, 6.0f, 0);
            }
            else
            {
                GetComponent<Rigidbody>().velocity = new Vector3(0, 5f, 0);
            }

            for (int i = 0; i < c.transform.parent.parent.childCount; i++)
            {
                // Flags every wing of the layer that was hit.
                c.transform.parent.parent.GetChild(i).GetComponent<WingController>().isCurrentChangeColor = true;
            }

            // sinh particle
            foreach (ContactPoint contact in c.contacts)
            {
                // The effect position is always zero. Only the layer object and the tower's y
                // rotation vary per contact.
                Vector3 pos = Vector3.zero;
                float towerRotation = contact.otherCollider.transform.parent.parent.parent.parent.localRotation.eulerAngles.y;
                GetComponentInParent<Enviroment>().CreateEffect(pos, contact.otherCollider.transform.parent.parent.parent.transform.GetChild(5).gameObject, towerRotation);
            }

            GetComponentInParent<ScenePlayController>().PlayAudio(0);

            // Restarts the bounce animation, which OnTriggerEnter turns off while the ball falls.
            GetComponent<Animator>().enabled = true;

            comboo = 0;

            if (!GetComponentInParent<ScenePlayController>().uiStartGmame.activeSelf)
            {
                if(FallingMode)
                    FlyWings(c.gameObject.transform.parent.parent.gameObject, false);
            }
            return;
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        // Passing a layer's trigger flies that layer's wings and extends the streak.
        if (c.gameObject.tag == "wingtrigger")
        {
            
            FlyWings(c.transform.parent.transform.GetChild(2).gameObject, false);
            comboo++;

            int numberCoin = 0;
            // Streaks up to 3 add the streak length, and longer streaks add double. For example,
            // comboo 2 adds 2 and comboo 4 adds 8.
            if (comboo <= 3)
            {
                ScoreManager.score += comboo;
                numberCoin = comboo;
            }
            else if(comboo > 3)
            {
                ScoreManager.score += comboo * 2;
               numberCoin = comboo * 2;
            }

            // The trigger is disabled and hidden so that the same layer cannot be counted twice.
            c.gameObject.GetComponent<BoxCollider>().enabled = false;
            c.gameObject.SetActive(false);
           
            GetComponentInParent<ScenePlayController>().ScoreAni(numberCoin);
            GetComponent<Animator>().enabled = false; // tăt animation
            // The animator is stopped mid-cycle, so the ball mesh is set back to unit scale.
            transform.GetChild(3).localScale = new Vector3(1, 1, 1);
            GetComponentInParent<ScenePlayController>().PlayAudio(1);
            scoreText.setUIScore();
            nDestroy++;
            // nDestroy is never reset here, so from the second layer passed onward, every pass
            // calls DestroyY and unloads unused assets.
            if (nDestroy > 1)
            {
                GetComponentInParent<Enviroment>().DestroyY();
                Resources.UnloadUnusedAssets();
            }
        }
        else if(c.gameObject.tag == "reve")
        {
            FallingMode = true;
            GetComponentInParent<ScenePlayController>().PlayAudio(3);
            c.gameObject.SetActive(false);
            // The first pickup grants 5 seconds, the next 6, and so on, holding at 20 once the cap
            // is reached.
            timeFalling = nextFallingTime;
            if (nextFallingTime < 20)
                nextFallingTime++;
            else
                nextFallingTime = 20;
        }
    }
    void DetectSecondChange()
    {
        // The ball is frozen before the second-chance check. SecondChance() decides whether to end
        // the run (game-over audio) or to continue through SetSecondChange.
        GetComponent<Rigidbody>().isKinematic = true;
       
        if (!GetComponentInParent<ScenePlayController>().SecondChance())
        {
            GetComponentInParent<ScenePlayController>().GameOver();
            GetComponentInParent<ScenePlayController>().PlayAudio(2);
        }
        else
        {
            GetComponentInParent<ScenePlayController>().SetSecondChange();
        }
    }

    private void setTextFallingUI()
    {
        // This runs from FixedUpdate, where Time.deltaTime is the fixed step. Falling mode ends
        // only once the timer is below zero.
        timeFalling -= Time.deltaTime;
        if (timeFalling < 0)
            FallingMode = false;
            
        if (timeFalling <= 0)
        {
            reveText.text = string.Empty;
        }
        else
        {
            // The display shows whole seconds truncated, so 4.7 shows "4".
            reveText.text = string.Empty + (int)timeFalling;
        }
    }
    private void FixedUpdate()
    {
        // Caps the fall speed at 9 units per second. This also zeroes the x and z velocity.
        if (GetComponent<Rigidbody>().velocity.y < -9.0f)
        {
            GetComponent<Rigidbody>().velocity = new Vector3(0, -9f, 0);
        }
        Comboo();
        setTextFallingUI();
    }
    void Comboo()
    {
        // A streak of 3 to 4 tints the ball, particles and trail, with small particles. A streak
        // of 5 or more only enlarges the particles. A streak of 1 or 2 changes nothing and keeps
        // the last look.
        if (comboo >= 3 && comboo < 5)
        {
            transform.GetChild(3).GetComponent<MeshRenderer>().material.color = GetComponentInParent<KeyPre>().defautCombooColor;



            // cho child kích hoat particle vào
            transform.GetChild(2).gameObject.SetActive(true);
            transform.GetChild(2).GetChild(0).GetComponent<ParticleSystemRenderer>().material.color = GetComponentInParent<KeyPre>().defautCombooColor;
            transform.GetChild(2).GetChild(0).localScale = new Vector3(0.3f, 0.3f, 0.3f);

            transform.GetChild(0).GetComponent<TrailRenderer>().material.color = GetComponentInParent<KeyPre>().defautCombooColor;
        }
        else if(comboo >=5)
        {
            transform.GetChild(2).gameObject.SetActive(true);
            // hiệu ứng 
            transform.GetChild(2).GetChild(0).GetComponent<ParticleSystemRenderer>().material.color = GetComponentInParent<KeyPre>().defautCombooColor;
            transform.GetChild(2).transform.GetChild(0).localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
        else if(comboo == 0)
        {
            // A reset streak hides the particles and restores the trail color.
            transform.GetChild(2).gameObject.SetActive(false);
            transform.GetChild(0).GetComponent<TrailRenderer>().material.color = GetComponentInParent<KeyPre>().defaultBalleffect;
            
        }
    }
}

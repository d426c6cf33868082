/*
 * Animates one wing piece. While both colour flags are set, it blinks between KeyPre's box and
 * death colours. After FLy, it drifts at a fixed velocity and fades out, then after one second it
 * is hidden and destroyed. FixedUpdate runs blink, drift and removal in that order each physics
 * tick.
 */
using UnityEngine;

public class WingController : MonoBehaviour {

    public bool isChangeColor = false;
    public bool isCurrentChangeColor = false;
    float time = 0.3f;
    float tActive = 1;
    bool needDisActive = false;
    public int index;
    bool isfly = false;
    bool isAlphaMode = false;
    Vector3 velocity;
    Vector3 accPos = Vector3.zero;
    float alpha = 1;
    // Use this for initialization
    void Start () {
		
	}
	
	void FixedUpdate () {
        changeColor();
        moveFly();
        DisActive();
    }

    void DisActive()
    {
        if (needDisActive)
        {
            tActive -= Time.deltaTime;
            if (tActive < 0)
            {
                gameObject.SetActive(false);
                // Reading .material gives the renderer its own material instance, so that instance
                // is destroyed along with the object, one second later.
                Destroy(transform.GetChild(0).GetComponent<MeshRenderer>().material, 1f);
                DestroyObject(gameObject, 1f);
            }
        }
    }

    void moveFly()
    {
        if (isfly)
        {
            // Alpha falls by 1 per second and is clamped at 0. It reaches 0 after about one
            // second, when DisActive hides the wing.
            alpha -= Time.deltaTime;
            if (alpha < 0)
            {
                alpha = 0;
            }
            // Position is integrated by hand from the starting accPos of zero, so the wing leaves
            // from its parent's origin.
            accPos = accPos + Time.deltaTime * velocity;
            transform.localPosition = accPos;
            Color temp = transform.GetChild(0).GetComponent<MeshRenderer>().material.color;
            // Swaps in the alpha-capable material on the first step only, so the renderer makes
            // one copy of it. It keeps the colour read just before and lowers only alpha.
            if (!isAlphaMode)
            {
                transform.GetChild(0).GetComponent<MeshRenderer>().material = GetComponentInParent<Enviroment>().AlphaMode;
                isAlphaMode = true;
            }
            transform.GetChild(0).GetComponent<MeshRenderer>().material.color = new Color(temp.r, temp.g, temp.b, alpha);
            
        }

    }
    /// <summary>
    /// time starts at 0.3, so the first cycle shows the box colour for 0.3 s and then the death
    /// colour for 1 s. It then resets to 1, giving 1 s of each colour after that.
    /// </summary>
    void changeColor()
    {
        if (isChangeColor && isCurrentChangeColor)
        {
            time -= Time.deltaTime;
            if (time > 0)
            {
                setColor(0);
            }
            else if (time <= 0 && time > -1)
            {
                setColor(1);
            }
            else
            {
                time = 1f;
            }
        }
    }

    void setColor(int index)
    {
        switch (index)
        {
            case 0:
                // Looks up the object named ScenePlay on every call; it must exist and carry
                // KeyPre.
                transform.GetChild(0).GetComponent<MeshRenderer>().material.color = GameObject.Find("ScenePlay").GetComponent<KeyPre>().defaultBoxColor;
                break;
            case 1:
                transform.GetChild(0).GetComponent<MeshRenderer>().material.color = GameObject.Find("ScenePlay").GetComponent<KeyPre>().defaultDeathColor;
                break;
        }
        
    }
    public void FLy()
    {
        // Rotates (2, -1, 0) around y by -15 + index * 30 degrees and triples it. For example,
        // index 0 gives -15° and index 1 gives 15°, so neighbouring wings fly 30° apart at about
        // 6.7 units per second.
        velocity = 3 * (Quaternion.AngleAxis(-15 + index*30, Vector3.up) * new Vector3(2f, -1, 0));
        transform.GetChild(0).GetComponent<Rigidbody>().useGravity = false;
        transform.GetChild(0).GetComponent<Rigidbody>().isKinematic = false;
        // Disabling the collider on child 1 keeps the flying piece from hitting anything while it
        // fades.
        transform.GetChild(1).GetComponent<MeshCollider>().enabled = false;
        isfly = true;
        needDisActive = true;
    }
}

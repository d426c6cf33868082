using UnityEngine;

/// <summary>
/// Hides the object once the lifeTime set by the caller drops below zero.
/// </summary>
public class ScoreAnimation : MonoBehaviour {

    [HideInInspector]
    public float lifeTime = 0;

    // Update is called once per frame
    void Update () {
        lifeTime -= Time.deltaTime;
        
        if (lifeTime < 0)
        {
            gameObject.SetActive(false);
        }
	}
}

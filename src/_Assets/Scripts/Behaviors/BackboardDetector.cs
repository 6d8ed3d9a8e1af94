/*
 * Trigger handler shared by both basket detector objects. When something enters, the top detector
 * calls HitTop on the ball's BasketballScript, and the bottom one plays the child net's "swish"
 * animation and then calls HitBottom.
 */
using UnityEngine;

public class BackboardDetector : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnTriggerEnter(Collider col)
    {
        // The object's own name picks the branch, not the entering collider, so an object with any
        // other name ignores every trigger.
        if (name == "BasketDetecotorTop")
        {
            GameObject ball = GameObject.Find("BasketballPrefab");
            BasketballScript bsScript = ball.GetComponentInChildren<BasketballScript>();
            if (bsScript)
            {
                bsScript.HitTop();
            }
        }
        else if (name == "BasketDetecotorBottom")
        {
            Transform net = transform.Find("net");
            if (net)
            {
                net.animation.Play("swish");
            }
            
            GameObject ball = GameObject.Find("BasketballPrefab");
            BasketballScript bsScript = ball.GetComponentInChildren<BasketballScript>();
            if (bsScript)
            {
                bsScript.HitBottom();
            }
        }
    }
}

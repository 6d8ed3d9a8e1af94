using UnityEngine;

public class Clouds : MonoBehaviour {
	public float speed = 100f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 pos = gameObject.transform.position;
		pos.x -= Time.deltaTime*speed;
		// Once past -3951 the cloud moves 10000 to the right, so the scroll loops.
		if (pos.x < -3951)
		{
			pos.x += 10000;
		}
		gameObject.transform.position = pos;
	}
}

/*
 * Flickers lightning. Start instantiates each prefab as a child, and SetLightning shows at most
 * one of them and hides the rest. It plays the first clip at 0.3 volume only when no earlier sound
 * object is still alive.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightningEffect : MonoBehaviour {
	public List<GameObject> lightningPrefabList = new List<GameObject>(); 
	private List<GameObject> lightningList = new List<GameObject>();
	public List<AudioClip> clips = new List<AudioClip>();
	
	
	private GameObject sfxObject;
	
	private float timer;
	
	
	// Use this for initialization
	void Start () {
		foreach (GameObject prefab in lightningPrefabList) {
			GameObject lightning = (GameObject)Instantiate(prefab, 
					gameObject.transform.position, 
					gameObject.transform.rotation);
			
			lightning.transform.parent = gameObject.transform;	
			
			lightningList.Add(lightning);
			if (lightningList.Count > 0) {
				SetLightning(0);	
			}
		}
	}
	
	private void SetLightning(int index) {
		for (int i = 0; i < lightningList.Count; i++) {
			if (i == index) {
				lightningList[i].SetActiveRecursively(true);
				if (clips.Count > 0 && sfxObject == null) {
					sfxObject = new GameObject();
					sfxObject.transform.position = Vector3.zero;
					AudioSource src = sfxObject.AddComponent("AudioSource") as AudioSource;
					src.clip = clips[0];
					src.volume = 0.3f;
					src.Play();
					Destroy(sfxObject, src.clip.length);				
				}
			} else {
				lightningList[i].SetActiveRecursively(false);					
			}
		}
		 timer = 0;
	}
	
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if (timer > .03f) {
			// The index ranges up to three times the count, exclusive. With 3 bolts, indices 3..8
			// hide all of them, so about two draws in three show none. This runs every frame once
			// 0.03 seconds have passed.
			SetLightning(Random.Range(0, lightningList.Count * 3));
		}
	}
}

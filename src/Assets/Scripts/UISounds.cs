using UnityEngine;
using System.Collections.Generic;

public class UISounds : MonoBehaviour {

	static UISounds 		_instance;
	
	public List<AudioClip> audioClips = new List<AudioClip>();

	//	Properties
	static public UISounds	Instance		{	get { return _instance; }}
	
	// Use this for initialization
	void Start () {
		// Instance stays null until this runs, so PlaySound cannot be called before then.
		_instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	#region Sounds
	public static GameObject PlaySound(string clipName, float volume = 1.0f, bool loop = false)
	{
		// The first clip with a matching name wins; null entries are skipped.
		foreach (AudioClip ac in Instance.audioClips)
		{
			if (ac)
			{
				if (ac.name == clipName)
				{
					return PlayClip(ac, volume, loop);
				}
			}
		}
		Debug.Log("MISSING SOUND: " + clipName);
		return null;
	}

	static GameObject PlayClip(AudioClip clip, float volume, bool loop)
	{
	    var soundGameObject = new GameObject(clip.name);
	    soundGameObject.transform.position = Vector3.zero; // The position to play the clip
	    var audioSource = soundGameObject.AddComponent("AudioSource") as AudioSource; // Has to be called AudioSource for unity to know its an AudioSource component
	    audioSource.clip = clip;
	    audioSource.volume = volume;
	    // Looping sounds are never destroyed here; the caller owns the returned object.
	    if(loop) {
		    audioSource.loop = true;
		    audioSource.Play();
	  	} else {
		    audioSource.Play();
		    Destroy(soundGameObject, audioSource.clip.length); //Destroy the object after it has finished playing
		}
		return soundGameObject;
	}
	#endregion
}

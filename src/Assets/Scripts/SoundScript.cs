/*
 * Plays sound effects by clip name from the audioClips list, each on a temporary GameObject with
 * its own AudioSource. Start picks a looping background clip by loaded level name. Update fires
 * random ambient clips on a timer once the team manager reports ready. TriggerEvent maps each
 * CharacterEvent to a clip name, often with a random numeric suffix and random volume and pitch,
 * and passes it to PlaySound. Clip names must match exactly, so a built name with no matching
 * asset only logs a message.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundScript : MonoBehaviour
{

	/// <summary>
	/// Time.time of the last metal backboard sound, used to drop repeats within 0.1 seconds.
	/// </summary>
	private float mLastMetalTime;
	public List<AudioClip> audioClips = new List<AudioClip>();

	/// <summary>
	/// Seconds until the next ambient clip; counts down only while the team manager is ready,
	/// starting at 5.
	/// </summary>
	private float mOccasionalTimer = 5;
	// Use this for initialization
	void Start()
	{
		// play background sound
		
		string background_sound = string.Empty;
		
		if(Application.loadedLevelName == "stadium")
			background_sound = "crowd";
		
		if(Application.loadedLevelName == "ArenaBeach")
			background_sound = "ocean";
		
		if(Application.loadedLevelName == "rooftop")
			background_sound = "citysounds";
		
		// The background source stays on this object for the scene; if no clip name matches, it is
		// left without a clip and nothing plays.
		GameObject new_obj = new GameObject();
		new_obj.transform.position = Vector3.zero;
		AudioSource source = new_obj.AddComponent("AudioSource") as AudioSource;
		for(int i = 0; i < audioClips.Count; i++ )
		{
			// The loop does not stop at a match, so if several clips share the name the last one
			// is assigned and played.
			if(audioClips[i] && audioClips[i].name == background_sound)
			{
				source.clip = audioClips[i];
				source.volume = 1;
				source.pitch = 1;
				source.loop = true;
				source.Play();
				Debug.Log("Playing background sound.");
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (TeamManager.GetTeamManager() != null)
		{
			if (TeamManager.GetTeamManager().Ready == true)
			{
				// On levels other than ArenaBeach and rooftop the timer is never reset, so it
				// stays below zero and no ambient clip plays.
				mOccasionalTimer -= Time.deltaTime;
				if (mOccasionalTimer < 0)
				{
					if(Application.loadedLevelName == "ArenaBeach")
					{
						
						// play seagull sounds
						mOccasionalTimer = MyRandom.Range(4f,15f);
						
						string seagull = "seagull" + MyRandom.Range(1,5);
						
						PlaySound(seagull,MyRandom.Range(0.5f,1f),MyRandom.Range(0.9f,1.1f),Vector3.zero);	
						
					}
					if(Application.loadedLevelName == "rooftop")
					{
						// play city horn sounds
						mOccasionalTimer = MyRandom.Range(5f,15f);
						
						string cityhorn = "cityhorn" + MyRandom.Range(1,6);
						
						PlaySound(cityhorn,MyRandom.Range(0.5f,1f),MyRandom.Range(0.9f,1.1f),Vector3.zero);	
					
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Looks up the first non-null clip named clipName; on a match it plays it once and schedules
	/// the object's destruction, otherwise it destroys the object at once and logs the missing
	/// name.
	/// </summary>
	private void PlaySound(string clipName, float volume, float pitch, Vector3 pos)
	{
		GameObject new_obj = new GameObject();
		new_obj.transform.position = pos;
		AudioSource source = new_obj.AddComponent("AudioSource") as AudioSource;
		for(int i = 0; i < audioClips.Count; i++ )
		{
			if(audioClips[i] && audioClips[i].name == clipName)
			{
				source.clip = audioClips[i];
				source.volume = volume;
				source.pitch = pitch;
				source.Play();
				// Playback time scales inversely with pitch, so a 2 s clip at pitch 0.8 gets 2 /
				// 0.8 = 2.5 s before the object is destroyed.
				Destroy(new_obj, source.clip.length / pitch);
				return;
			}
		}
		Destroy(new_obj);
		Debug.Log("MISSING SOUND: " + clipName);
	}
	
	/// <summary>
	/// Crowd reactions are played at the origin, while action sounds use pos.
	/// </summary>
	public void TriggerEvent(CharacterEvent soundEvent, Vector3 pos)
	{
		switch (soundEvent)
		{
			// Character Action SFX ------------------------------------------------------------------------
			case CharacterEvent.Sound_Catch:
				string catch_sound = "catch" + MyRandom.Range(1,5);
				PlaySound(catch_sound,MyRandom.Range(0.4f,0.7f),MyRandom.Range(0.8f,1.2f),pos); 
				break;
			case CharacterEvent.Sound_Turnover:
				PlaySound("steal",1,1,pos); 
				
				// play crowd sound for oh no
				if(Application.loadedLevelName == "stadium")
					PlaySound("crowdoh",MyRandom.Range(1f,1.2f),MyRandom.Range(1f,1.1f),Vector3.zero); 
				break;
			case CharacterEvent.Sound_Whoosh:
				PlaySound("whoosh",1,MyRandom.Range(0.9f,1.1f),pos); 
				break;
			case CharacterEvent.Sound_Whistle:
				PlaySound("bomb_whistle",1,MyRandom.Range(0.8f,1.2f),pos);
				break;
			case CharacterEvent.Sound_Bounce_on_ground:
				if(Application.loadedLevelName == "stadium")
				{
					string ball_on_ground = "ballbounce" + MyRandom.Range(1,3);
					PlaySound(ball_on_ground,1f,MyRandom.Range(0.8f,1.2f),pos); 
				}
				else
				{				
					string ball_on_ground2 = "ballbounce_asphalt" + MyRandom.Range(1,3);
					PlaySound(ball_on_ground2,0.7f,MyRandom.Range(0.8f,1.2f),pos); 
				}
				break;
			case CharacterEvent.Sound_Block:
				PlaySound("blockball",1,1,pos); 
				
				// play crowd sound for oh
				if(Application.loadedLevelName == "stadium")
					PlaySound("crowdoh",MyRandom.Range(0.8f,1f),1,Vector3.zero); 				
				break;
			case CharacterEvent.Sound_ShootShort:				
				string short_shot = "shoot_short" + MyRandom.Range(1,3);
				PlaySound(short_shot,MyRandom.Range(0.8f,1f),1,pos); 
				break;
			case CharacterEvent.Sound_ShootLong:
				string long_shot = "shoot_long" + MyRandom.Range(1,3);								
				PlaySound(long_shot,MyRandom.Range(0.8f,1f),1,pos); 
				break;
			case CharacterEvent.Sound_ShookOffDefender:
				
				if(MyRandom.Range(0,2) == 1)
					PlaySound("spinmove1",1,MyRandom.Range(0.9f,1.1f),pos); 
				else
					PlaySound("spinmove2",1,MyRandom.Range(0.9f,1.1f),pos); 
				
				break;
			
			case CharacterEvent.Sound_Footstep:
				// In the stadium footsteps are silent; elsewhere a quiet gravel clip plays at
				// volume 0.2.
				if(Application.loadedLevelName == "stadium")
				{
					//STADIUM NO SOUND
				}
				else				
				{
					string clipName = "footstep_gravel" + MyRandom.Range(1,4);	
					PlaySound(clipName,0.2f,1,pos); 
				}
				break;
			
			// baskeball shot reaction sounds ------------------------------------------------------------
			// make sure to avoid the situation that once the ball hits metal and wood simultaineously.
			case CharacterEvent.Sound_Bounce_on_backboard_metal:
				// A metal hit within 0.1 s of the previous played one is skipped, and the time
				// updates only when a sound plays, so hits at 1.00, 1.05 and 1.12 s play only the
				// first and third.
				if(Time.time - mLastMetalTime > 0.1f)
				{
					if(Application.loadedLevelName == "stadium")
					{				
						PlaySound("ball_on_metal_backboard1",MyRandom.Range(0.9f,1.1f),1,pos); 	
					}
					else
					{				
						// NOTE: WE HAVE ONLY ONE STADIUM BOARD.
						string ball_on_backboard = "ball_on_metal_backboard" + MyRandom.Range(1,3);	
						PlaySound(ball_on_backboard,MyRandom.Range(0.9f,1.1f),1,pos); 
					}
					
					mLastMetalTime = Time.time;
				}
				break;
			case CharacterEvent.Sound_Bounce_on_backboard_wood:
				PlaySound("ball_on_wood_backboard",1,MyRandom.Range(0.9f,1.1f),pos); 
				break;
			case CharacterEvent.Sound_Swish:		
				
				// A drawn value below 75 adds a metal backboard clip before the swish clip.
				if(MyRandom.Range(0,100) < 75)
					PlaySound("ball_on_metal_backboard1",MyRandom.Range(0.9f,1.1f),1,pos); 
				
				string swish = "swish" + MyRandom.Range(1,4);	
				PlaySound(swish,1,MyRandom.Range(0.9f,1.1f),pos); 
				
				break;
			// call this when actual score happened, not when it goes to rim.
			
			// score sounds -------------------------------------------------------------------------				
			case CharacterEvent.Sound_Score2Pt:
				PlaySound("score2pt",1,1,pos); 
				
				if(Application.loadedLevelName == "stadium")
					PlaySound("crowdcheer",MyRandom.Range(0.5f,1f),1,Vector3.zero); 
				break;
			case CharacterEvent.Sound_Score3Pt:
				PlaySound("score3pt",1,1,pos); 
				
				// play crowd sound
				if(Application.loadedLevelName == "stadium")
					PlaySound("crowdcheer",MyRandom.Range(0.9f,1.25f),1.1f,Vector3.zero); 
				
				break;
			case CharacterEvent.Sound_Goaltending:
				PlaySound("goaltending", 1, 1, pos);
				break;
		}
	}
}

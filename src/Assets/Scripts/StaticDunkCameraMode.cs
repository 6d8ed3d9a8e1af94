/*
 * Cuts to one of several fixed camera placements, chosen at random when a dunk begins and mirrored
 * for the visitors' offense, and holds it for a set duration. Update advances the timer and
 * returns false once it passes the duration.
 */
using UnityEngine;


public class StaticDunkCameraMode : BaseCameraMode
{
	float timer = 0;
	float duration = 1;
	
	public StaticDunkCameraMode()
	{
	}

	public void SetDuration( float s )
	{
		duration = s;
	}

	public override void Begin( CameraScript script )
	{
		base.Begin(script);
		
		float sign = 1;
		// The sign negates the x position and the yaw of each shot.
		if ( TeamManager.GetTeamManager().GetOffense() == TeamSide.TS_Visitor )
			sign = -1;
		
		int randomshot = MyRandom.Range(0,6);
		switch(randomshot)
		{
		case 0:
			Camera.main.transform.position = new Vector3(-20.0f * sign, 0.5f, 1.2f);
			Camera.main.transform.rotation = Quaternion.Euler(-26f, 90f * sign, 0);	
			break;
		case 1:
			Camera.main.transform.position = new Vector3(-16.03f * sign, 3.92f, 3.34f);
			Camera.main.transform.rotation = Quaternion.Euler(21.84f, 151.53f * sign, 1.51f);	
			break;
		case 2:
			Camera.main.transform.position = new Vector3(-20.0f * sign, 0.5f, 1.2f);
			Camera.main.transform.rotation = Quaternion.Euler(-26f, 90f * sign, 0);	
			break;
		case 3:
			Camera.main.transform.position = new Vector3(-17.43f * sign, 2.175f, -1.562f);
			Camera.main.transform.rotation = Quaternion.Euler(332.16f, 431.99f * sign, 15.209f);	
			break;
		case 4:
			Camera.main.transform.position = new Vector3(-21.469f * sign, 1.312f, -1.878f);
			Camera.main.transform.rotation = Quaternion.Euler(346.85f, 447.413f * sign, 11.5200f);	
			break;
		case 5:
		// Any value outside 0–4, including 5, uses this last shot.
		default:
			Camera.main.transform.position = new Vector3(-15.064f * sign, 6.586f, 0.8557f);
			Camera.main.transform.rotation = Quaternion.Euler(432.267f, 496.2513f * sign, -30.115f);	
			break;
		}

		timer = 0;
				
	}
	
	public override bool Update()
	{
		base.Update ();
		
		if ( !NetworkManager.Connected )
			Time.timeScale = 0.7f;
		
		timer += Time.deltaTime;
		// With the default duration of 1, the mode ends on the first frame after more than one
		// second has passed.
		if ( timer > duration )
		{
			return false;
		}
		
		return true;
	}
	
	public override void End()
	{
		base.End();
	}

}

/*
 * Replays a shot. Begin runs a spline from the current camera, past the ball, to a point beside
 * the shooter's goal, mirrored in x when the visitors are on offense. Update counts down the
 * traversal time, and in its last 0.3 s it pauses the mover and swings the look-at target from the
 * ball to the goal. Once the path or the time is done, it holds for endTimer seconds and then
 * returns false. End stops the mover.
 */
using UnityEngine;

using System.Linq;

public class ShowOffCameraMode : BaseCameraMode
{
	float speed = 1;
	public float totalTime = 0;
	public Vector3 actualGoalPos;
	
	public float endTimer = 0.25f;
	public Vector3 endBallOffset = new Vector3(5,1,0);
	public Vector3 middleBallOffset = new Vector3(3,2,0);
	public ShowOffCameraMode()
	{
	}

	public void SetSpeed( float s )
	{
		speed = s;
	}

	public override void Begin( CameraScript script )
	{
		base.Begin(script);
		
		// The sign flips the x of both offsets, so visitors' shots are framed from the other side.
		float sign = 1;
		if ( TeamManager.GetTeamManager().GetOffense() == TeamSide.TS_Visitor )
			sign = -1;
		
		GameObject shooter = scriptOwner.BallScript.GetShooter();
		
		// With no shooter, Begin returns before activating the mover or setting the timers.
		if ( shooter == null )
		{
			// No shooter
			return;
		}
		
		SplineCameraMover mover = scriptOwner.gameObject.GetComponent<SplineCameraMover>();
		Spline cameraPath = mover.cameraPath;
		Spline cameraLookAtPath = mover.cameralookatPath;
		
		cameraPath.transform.position = new Vector3(shooter.transform.position.x,
		                                            shooter.transform.position.y,
		                                            shooter.transform.position.z );
		
		cameraLookAtPath.transform.position = scriptOwner.BallObject.transform.position + new Vector3(0, 2.0f, 0);
		cameraLookAtPath.transform.rotation = Quaternion.identity;
		cameraLookAtPath.Reset();
		
		mover.Activate( true, SplineCameraMover.SplineCameraDirection.Forward );
		
		mover.timeToTraversePath = speed;
		
		// Actual desired
		totalTime = speed;

		Vector3 goalPos = TeamManager.GetTeamManager().GetGoalPos( shooter );
		actualGoalPos = goalPos;
		// First control point is the current position of the camera
		cameraPath.m_controlPoints[0].transform.position = Camera.main.transform.position;

		// Second control point is beside the ball
		cameraPath.m_controlPoints[1].transform.position = scriptOwner.BallObject.transform.position + new Vector3(middleBallOffset.x * sign , middleBallOffset.y, middleBallOffset.z);

		// Third control point is the final position of the camera
		cameraPath.m_controlPoints[2].transform.position = goalPos + new Vector3( endBallOffset.x * sign , endBallOffset.y, endBallOffset.z);
	
		// The hold after the path ends is one second, whatever endTimer held before.
		endTimer = 1f;
	}
	
	public override bool Update()
	{
		base.Update ();
		
		if ( !NetworkManager.Connected )
			Time.timeScale = 0.7f;
		
		SplineCameraMover mover = scriptOwner.gameObject.GetComponent<SplineCameraMover>();
		Spline cameraLookAtPath = mover.cameralookatPath;
		
		totalTime -= Time.deltaTime;
		
		if ( totalTime < 0.3f )
		{
			mover.Direction = SplineCameraMover.SplineCameraDirection.Paused;
			// The fraction runs from 1 to 0 over the last 0.3 s, e.g. with 0.15 s left the camera
			// aims halfway between ball and goal. Max stops the fraction from going negative.
			cameraLookAtPath.transform.position = Vector3.Lerp( actualGoalPos , scriptOwner.BallObject.transform.position , Mathf.Max( 0 , totalTime / 0.3f ) );
		}
		else
			cameraLookAtPath.transform.position = scriptOwner.BallObject.transform.position - new Vector3( 0 , 0 , 0);
		
		if ( mover == null || mover.AtEnd == true || totalTime < 0 )
		{
			endTimer -= Time.deltaTime;
			if ( endTimer < 0 )
				return false;
		}
		
		return true;
	}
	
	public override void End()
	{
		SplineCameraMover mover = scriptOwner.gameObject.GetComponent<SplineCameraMover>();
		
		if ( mover != null )
			mover.Activate( false, SplineCameraMover.SplineCameraDirection.Forward );
		
		base.End();
	}

}

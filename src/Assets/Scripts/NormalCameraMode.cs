/*
 * Follows play during normal action. A smoothed point chases the ball, or the ball carrier's head
 * bone, and the camera eases toward a position that keeps that point near the screen centre,
 * within fixed distances and court bounds. Each Update smooths the follower, caps how far it lags,
 * and derives a target position from a viewport clamp. It then moves the camera toward that
 * target, turns it toward the follower, and sets the field of view from the distance.
 */
using UnityEngine;

using System.Linq;

public class NormalCameraMode : BaseCameraMode
{
	private Vector3 mCameraLimitMin;
	private Vector3 mCameraLimitMax;
	private Vector3 mCameraOffset;
	private Vector3 mBallFollower;
	private Vector3 mBallFollowerSpring;
	private Vector3 mCarrierFollowerSpring;
	private float mCameraMovementSpring = 0.15f;
	private float mBallFollowerDistance = 5.0f;
	
	public NormalCameraMode()
	{
	}

	public override void Begin( CameraScript script )
	{
		base.Begin(script);
		scriptOwner = script;
		// Init
	    mCameraOffset = new Vector3(0.0f, 4.5f, 7.0f);
	    mBallFollower = scriptOwner.BallObject.transform.root.position;
	    // These are per-axis fractions moved each frame: a loose ball is followed slowly in height
	    // (0.03), while a carrier is followed at 0.15 in both x and y.
	    mBallFollowerSpring = new Vector3(0.15f, 0.03f, 0.05f);
	    mCarrierFollowerSpring = new Vector3(0.15f, 0.15f, 0.05f);
		mCameraLimitMin = new Vector3(-11.5f, 5.5f, 10.0f);
	  	mCameraLimitMax = new Vector3(11.5f, 10.0f, 15.0f);
	}
	
	public override bool Update()
	{
		base.Update();
		
	    Vector3 ballPosition;
	    if ( scriptOwner.BallScript.GetBallCarrier() )
	    {
	    	Transform headTransform = scriptOwner.BallScript.GetBallCarrier().transform.Find("Bip_world/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3/Bip01 Neck/Bip01 Head");
	    	
	      	ballPosition = headTransform.position;
	      	
	      	// On the first update the follower snaps to the ball itself, not to the head.
	      	if (scriptOwner.FirstUpdate)
	      	{
	      		ballPosition = scriptOwner.BallObject.transform.position;
	      		mBallFollower = ballPosition;
	      	}
      		else mBallFollower = new Vector3( Mathf.Lerp(  mBallFollower.x, ballPosition.x, mCarrierFollowerSpring.x ),
      		                                     Mathf.Lerp(  mBallFollower.y, ballPosition.y, mCarrierFollowerSpring.y ),
      		                                     Mathf.Lerp(  mBallFollower.z, ballPosition.z, mCarrierFollowerSpring.z ) );
	    }
	    else
	    {
	    	// Ball is on the ground
	    	if (scriptOwner.FirstUpdate)
	      	{
	      		ballPosition = scriptOwner.BallObject.transform.position;
      			mBallFollower = ballPosition;
	      	}
	      	else
	      	{
		      	ballPosition = scriptOwner.BallObject.transform.position;
		      	mBallFollower = new Vector3( Mathf.Lerp(  mBallFollower.x, ballPosition.x , mBallFollowerSpring.x ) ,
		      	Mathf.Lerp(  mBallFollower.y, ballPosition.y , mBallFollowerSpring.y ) ,
		      	Mathf.Lerp(  mBallFollower.z, ballPosition.z , mBallFollowerSpring.z ) );
		    }
	    }
	    
	    // Limit
	    Vector3 ballp = mBallFollower - ballPosition;
	    // Caps the lag: a follower 8 units behind is pulled back along the same direction to 5
	    // units from the target.
	    if (ballp.magnitude > mBallFollowerDistance)
	    {
	    	ballp.Normalize();
	    	ballp *= mBallFollowerDistance;
	    	mBallFollower = ballPosition + ballp;
	    }
	    
	    // A fixed orientation is set before projecting, so the viewport clamp below is always
	    // measured from this angle, and the look-at further down turns halfway from it each frame.
	    scriptOwner.transform.rotation = Quaternion.Euler(20.0f, 180f, 0.0f);
	    
	    // Make sure the camera doesnt move outside a safe zone
		const float LIMIT_MINCAM_X = 0.4f;
		const float LIMIT_MAXCAM_X = 0.6f;
		const float LIMIT_MINCAM_Y = 0.4f;
		const float LIMIT_MAXCAM_Y = 0.6f;
		const float BLACK_MIN_Z = 10;
		const float BLACK_MAX_Z = 13;
		
	    Vector3 ballPos = scriptOwner.camera.WorldToViewportPoint(mBallFollower);
	    // Clamps the follower's viewport position into the central 0.4–0.6 box while keeping its
	    // depth. The world offset between the clamped point and the real point shifts the camera
	    // target.
	    Vector3 newBallPos = Vector3.Min(Vector3.Max(new Vector3(LIMIT_MINCAM_X, LIMIT_MINCAM_Y, ballPos.z), ballPos), new Vector3(LIMIT_MAXCAM_X, LIMIT_MAXCAM_Y, ballPos.z));
	    Vector3 ballPosDelta = scriptOwner.camera.ViewportToWorldPoint(newBallPos);
	    Vector3 goalPos = scriptOwner.transform.position + (mBallFollower - ballPosDelta);
	    // The camera stays 10 to 13 units from the follower along z, then is held inside the
	    // overall bounds.
	    goalPos.z =  Mathf.Clamp(goalPos.z - mBallFollower.z, BLACK_MIN_Z, BLACK_MAX_Z) + mBallFollower.z;
	    goalPos = Vector3.Min(Vector3.Max(mCameraLimitMin, goalPos), mCameraLimitMax);
	    
	    // Actual camera movement
	    scriptOwner.transform.position = Vector3.Lerp(scriptOwner.transform.position , goalPos, mCameraMovementSpring );
	   
	    // Skips the turn when the camera sits on the follower, where the look direction would be
	    // close to zero.
	    if (Vector3.Distance(mBallFollower, scriptOwner.transform.position) > 0.01)
	    {
		    var newRotation = Quaternion.LookRotation(mBallFollower - scriptOwner.transform.position);
		    scriptOwner.transform.rotation = Quaternion.Slerp(scriptOwner.transform.rotation, newRotation, 0.5f);
	    }
	    
	    // Field of view goes from 55 at a follower-to-target distance of 5 down to 25 at 23, since
	    // Lerp clamps its fraction. At a distance of 14 the fraction is 0.5, giving 40.
	    const float LIMIT_MINFOV = 25;
		const float LIMIT_MAXFOV = 55;
		const float LIMIT_N1FOV = 5;
		const float LIMIT_N4FOV = 18;
	    
	    // Dolly Track based on distance from net
	    	scriptOwner.camera.fieldOfView = Mathf.Lerp( LIMIT_MAXFOV, LIMIT_MINFOV, (Vector3.Distance(mBallFollower, goalPos) - LIMIT_N1FOV)/LIMIT_N4FOV );
	
		return true;
	}
	
	public override void End()
	{
		base.End();
	}
}

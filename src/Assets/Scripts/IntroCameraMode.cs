/*
 * Runs the opening fly-over. Begin lays a three-point spline from above the first team's goal,
 * through the current camera position, to above the other team's goal. It also anchors a look-at
 * spline at the ball and starts the SplineCameraMover. Update keeps the look-at target on the ball
 * and returns false once the mover reaches the end of the path. End stops the mover, marks the
 * intro done and moves the game to pre-game.
 */
using UnityEngine;


public class IntroCameraMode : BaseCameraMode
{
	float speed = 1;

	public IntroCameraMode()
	{
	}

	public void SetSpeed( float s )
	{
		speed = s;
	}

	public override void Begin( CameraScript script )
	{
		base.Begin(script);
		
		GameObject player1_1 = TeamManager.GetTeamManager().character_1_1;
		GameObject player2_1 = TeamManager.GetTeamManager().character_2_1;
		
		// Without both lead players, Begin leaves the mover inactive.
		if ( player1_1 == null || player2_1 == null )
		{
			// No player 1_1
			return;
		}
		
		SplineCameraMover mover = scriptOwner.gameObject.GetComponent<SplineCameraMover>();
		if ( mover == null )
			return;
		Spline cameraPath = mover.cameraPath;
		Spline cameraLookAtPath = mover.cameralookatPath;
		
		cameraPath.transform.position = new Vector3(player1_1.transform.position.x,
		                                            player1_1.transform.position.y,
		                                            player1_1.transform.position.z );
		
		cameraLookAtPath.transform.position = scriptOwner.BallObject.transform.position + new Vector3(0, 2.0f, 0);
		cameraLookAtPath.transform.rotation = Quaternion.identity;
		cameraLookAtPath.Reset();
		
		mover.Activate( true, SplineCameraMover.SplineCameraDirection.Forward );
		
		// Traversal takes speed plus 0.1 seconds, e.g. 1.1 s at the default speed of 1.
		mover.timeToTraversePath = speed+0.1f;
		
		Vector3 goalPos = TeamManager.GetTeamManager().GetGoalPos( player1_1 );
		Vector3 goalPos2 = TeamManager.GetTeamManager().GetGoalPos( player2_1 );
		
		// First control point is above the first player's goal
		cameraPath.m_controlPoints[0].transform.position = goalPos+new Vector3( 3f , 4.0f, 0 );

		// Second control point is the current position of the camera
		cameraPath.m_controlPoints[1].transform.position = Camera.main.transform.position;

		// Third control point is above the second player's goal
		cameraPath.m_controlPoints[2].transform.position = goalPos2+new Vector3( 3f , 4.0f, 0 );

	}
	
	public override bool Update()
	{
		base.Update ();
		
		// When not connected, the intro plays at 0.7 speed.
		if ( !NetworkManager.Connected )
			Time.timeScale = 0.7f;
		
		SplineCameraMover mover = scriptOwner.gameObject.GetComponent<SplineCameraMover>();
		// Returning false ends the mode when the camera has no SplineCameraMover.
		if ( mover == null )
			return false;
		Spline cameraLookAtPath = mover.cameralookatPath;
		
		cameraLookAtPath.transform.position = scriptOwner.BallObject.transform.position - new Vector3( 0 , 0 , 0);
		
		if ( mover == null || mover.AtEnd == true )
		{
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
		TeamManager.GetTeamManager().IntroDone = true;
		TeamManager.GetTeamManager().SetGameState(EGameState.GS_PreGame, 0);
	}

}

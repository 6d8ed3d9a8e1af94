/*
 * Flies the camera along a spline from where it is to a spot beside the shooter's goal, while the
 * look-at point stays on the goal. Begin places both splines and activates the camera object's
 * SplineCameraMover. Update counts down, pauses the mover near the end and returns false after a
 * further hold. End deactivates the mover.
 */
using UnityEngine;

public class DunkCameraMode : BaseCameraMode
{
    /// <summary>
    /// Seconds for the whole flight, set through SetSpeed; a larger value gives a slower move.
    /// </summary>
    private float speed = 1.0f;


    public float totalTime;

    public Vector3 actualGoalPos;

    public float endTimer = 0.25f;

    public Vector3 endBallOffset = new Vector3(5, 1, 0);
    public Vector3 middleBallOffset = new Vector3(3, 2, 0);
  

    public DunkCameraMode() : base()
    {
    }

    public void SetSpeed(float s)
    {
        speed = s;
    }

    public override void Begin(CameraScript script)
    {

        base.Begin(script);

        GameObject shooter = scriptOwner.BallScript.GetShooter();

        // With no shooter, only the owner is stored and the splines are neither placed nor
        // activated.
        if (shooter == null)
        {
            return;
        }

        SplineCameraMover splineMover = scriptOwner.gameObject.GetComponent<SplineCameraMover>();
        Spline pathSpline = splineMover.cameraPath;
        Spline lookAtSpline = splineMover.cameralookatPath;

        pathSpline.transform.position = new Vector3(shooter.transform.position.x, shooter.transform.position.y, shooter.transform.position.z);
        lookAtSpline.transform.position = scriptOwner.BallObject.transform.position + new Vector3(0,2,0);
        lookAtSpline.transform.rotation = Quaternion.identity;
        lookAtSpline.Reset();

        splineMover.Activate(true, SplineCameraMover.SplineCameraDirection.Forward);
        
        splineMover.timeToTraversePath = speed;
        totalTime = speed;


        Vector3 goalPos = TeamManager.GetTeamManager().GetGoalPos(shooter);

        actualGoalPos = goalPos;


        // Starting the path at the camera's present position avoids a jump when this mode takes
        // over.
        pathSpline.m_controlPoints[0].transform.position = Camera.main.transform.position;


        // Two framings: (8,1,0) then (6,1.5,0) from the goal approach along x, while (2,1,8.5)
        // then (0,1.5,3) come from the z side.
        if (MyRandom.Range(0, 100) > 50)
        {
            pathSpline.m_controlPoints[1].transform.position = goalPos + new Vector3(8, 1, 0);
            pathSpline.m_controlPoints[2].transform.position = goalPos + new Vector3(6, 1.5f, 0);
        }
        else
        {

            pathSpline.m_controlPoints[1].transform.position = goalPos + new Vector3(2, 1, 8.5f);
            pathSpline.m_controlPoints[2].transform.position = goalPos + new Vector3(0, 1.5f, 3);

        }
        endTimer = 1.0f;

    }


    public override bool Update()
    {
        base.Update();
        if (!NetworkManager.Connected)
        {
            Time.timeScale = 0.7f;
        }


        SplineCameraMover splineMover = scriptOwner.gameObject.GetComponent<SplineCameraMover>();
        Spline lookAtSpline = splineMover.cameralookatPath;

        totalTime -= Time.deltaTime;
        // The mover pauses in the last 0.3 seconds; with speed 2.0 this happens at 1.7 seconds.
        if (totalTime < 0.3f)
        {
            splineMover.Direction = SplineCameraMover.SplineCameraDirection.Paused;
            lookAtSpline.transform.position = Vector3.Lerp(actualGoalPos, actualGoalPos, Mathf.Max(0, totalTime / 0.3f));
        }
        else
        {
            lookAtSpline.transform.position = actualGoalPos;
        }



        // Once the path ends or time runs out, endTimer (1.0 after Begin) must also run below zero
        // before the mode reports it is done.
        if (splineMover == null || splineMover.AtEnd || totalTime < 0)
        {
            endTimer -= Time.deltaTime;
            if (endTimer < 0)
            {
                return false;
            
            }
            
        }

        return true;
    }



    public override void End()
    {
        SplineCameraMover splineMover = scriptOwner.gameObject.GetComponent<SplineCameraMover>();
        if (splineMover != null)
        {
            splineMover.Activate(false, SplineCameraMover.SplineCameraDirection.Forward);
        }
        base.End();
    }
}

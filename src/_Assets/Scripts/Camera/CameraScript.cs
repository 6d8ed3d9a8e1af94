/*
 * Drives the game camera by owning one instance of each camera mode and updating whichever one is
 * current every frame. Nothing happens until the ball exists and the GUI is in GS_Normal. Then the
 * normal mode is begun and intro becomes current. When Intro, ShowOffLongShot or Dunk returns
 * false from Update, control falls back to Normal. SetCameraMode ends the outgoing mode unless it
 * is Normal, and StartNewMode configures, begins and records the new one.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraScript : MonoBehaviour
{

    public enum CameraMode
    {
        Intro,
        Normal,
        ShowOffLongShot,
        Dunk
    }

    GameObject ballObject;
    BasketballScript bbscript;
    public NormalCameraMode normalCameraMode;
    public ShowOffCameraMode showOffCameraMode;
    public DunkCameraMode dunkCameraMode;
    public StaticDunkCameraMode staticDunkCameraMode;
    public IntroCameraMode introCameraMode;


    BaseCameraMode currentCamera;
    /// <summary>
    /// Defaults to Intro, the enum's first value, which matches the intro mode made current on the
    /// first ready frame. SetCameraMode reads it to decide whether to call End.
    /// </summary>
    CameraMode currentCameraMode;

    /// <summary>
    /// Set true by Start and by every switch to Normal, and cleared after the current mode's first
    /// update; modes can read it through FirstUpdate.
    /// </summary>
    bool bFirstUpdate = true;


    public List<SerializableTransform> staticDunkCameraLocations = new List<SerializableTransform>();

    public BasketballScript BallScript { get { return bbscript; } }
    public GameObject BallObject { get { return ballObject; } }

    public bool FirstUpdate { get { return bFirstUpdate; } }

    public CameraMode CurrentMode { get { return currentCameraMode; } }



    // Use this for initialization
    void Start()
    {
        bFirstUpdate = true;
        normalCameraMode = new NormalCameraMode();
        showOffCameraMode = new ShowOffCameraMode();
        dunkCameraMode = new DunkCameraMode();
        staticDunkCameraMode = new StaticDunkCameraMode();
        introCameraMode = new IntroCameraMode();


    }


    public void Reset()
    {
        bFirstUpdate = true;
    }
    // Update is called once per frame
    void Update()
    {

        if (ballObject == null)
        {
            GameObject ball = GameObject.Find("BasketballPrefab");
            if (ball != null && MainGUI.TheGUI != null && MainGUI.TheGUI.State == MainGUI.GUIState.GS_Normal) // wait for gui to load first
            {
                ballObject = ball;
                bbscript = ballObject.GetComponentInChildren<BasketballScript>();

                //make sure lst camera mode is set
                normalCameraMode.Begin(this);

                // StartNewMode's Normal case reuses the Begin done just above and never begins the
                // normal mode again. This first intro runs at speed 6.0.
                introCameraMode.SetSpeed(6.0f);
                introCameraMode.Begin(this);
                currentCamera = introCameraMode;
            }

        }
        else
        {
            if (!currentCamera.Update())
            {
                // Only the three timed modes hand back to Normal; Normal stays current even if its
                // Update returns false.
                switch (currentCameraMode)
                {
                    case CameraMode.Intro:
                    case CameraMode.ShowOffLongShot:
                    case CameraMode.Dunk:
                        SetCameraMode(CameraMode.Normal, 1.0f);
                        break;
                    default:
                        break;
                }

            }

            bFirstUpdate = false;
        }


    }


    public void SetCameraMode(CameraMode newMode, float speed)
    {
        // A Normal mode being left is not ended; any other mode gets End, e.g. the dunk mode
        // deactivates the spline mover.
        if (currentCameraMode != CameraMode.Normal)
        {
            currentCamera.End();
        }

        StartNewMode(newMode, speed);


    }

    void StartNewMode(CameraMode newMode, float speed)
    {

        switch (newMode)
        {
            case CameraMode.Normal:
                Reset();
                currentCamera = normalCameraMode;
                break;

            case CameraMode.ShowOffLongShot:
                {

                    showOffCameraMode.SetSpeed(speed);
                    showOffCameraMode.Begin(this);
                    currentCamera = showOffCameraMode;
                }
                break;
            case CameraMode.Dunk:
                {
                    // A roll above 50 picks the moving spline camera, otherwise the static one,
                    // whose duration is speed × 1.2 (2.0 gives 2.4). Both are recorded as Dunk.
                    if (MyRandom.Range(0, 100) > 50)
                    {
                        dunkCameraMode.SetSpeed(speed);
                        dunkCameraMode.Begin(this);
                        currentCamera = dunkCameraMode;
                    }
                    else
                    {
                        staticDunkCameraMode.SetDuration(speed * 1.2f);
                        staticDunkCameraMode.Begin(this);
                        currentCamera = staticDunkCameraMode;
                    }
                }
                break;
            case CameraMode.Intro:
                {
                    introCameraMode.SetSpeed(speed);
                    introCameraMode.Begin(this);
                    currentCamera = introCameraMode;
                }
                break;

        }

        currentCameraMode = newMode;

    }
}

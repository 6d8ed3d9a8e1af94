/*
 * Base for camera modes: Begin stores the owning CameraScript, and Update reapplies the network
 * time scale and reports the mode as still active.
 */
using UnityEngine;

public class BaseCameraMode
{
    protected CameraScript scriptOwner;

    public BaseCameraMode()
    {

    }


    public virtual void Begin(CameraScript script)
    {
        scriptOwner = script;
    }


    public virtual bool Update()
    {
        Time.timeScale = NetworkManager.TimeScale;
        return true; //active

    }


    public virtual void End()
    {

    }

}

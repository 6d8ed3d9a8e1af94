using UnityEngine;

// Flies its camera along cameraPath in timeToTraversePath seconds, looking at the matching point of cameralookatPath.
public class SplineCameraMover : MonoBehaviour
{
	public enum SplineCameraDirection
	{
		Forward,
		Paused
	}

	public Spline cameraPath;
	public Spline cameralookatPath;
	public float timeToTraversePath = 5.0f;

	SplineCameraDirection m_direction = SplineCameraDirection.Paused;
	bool m_active = false;
	float m_t = 0.0f;

	public SplineCameraDirection Direction
	{
		get { return m_direction; }
		set { m_direction = value; }
	}

	public bool AtEnd
	{
		get { return m_t >= 1.0f; }
	}

	// Starts (from the path's beginning) or stops moving the camera.
	public void Activate( bool active, SplineCameraDirection direction )
	{
		m_active = active;
		m_direction = direction;
		if( active )
			m_t = 0.0f;
	}

	// after the camera modes have placed the paths this frame
	void LateUpdate()
	{
		if( !m_active )
			return;

		if( m_direction == SplineCameraDirection.Forward )
			m_t = Mathf.Min( 1.0f, m_t + Time.deltaTime / timeToTraversePath );

		transform.position = cameraPath.GetPosition( m_t );
		Vector3 lookAt = cameralookatPath.GetPosition( m_t );
		if( lookAt != transform.position )
			transform.rotation = Quaternion.LookRotation( lookAt - transform.position );
	}
}

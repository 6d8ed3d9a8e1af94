using UnityEngine;

// A path through its control points (Catmull-Rom: it passes through every point, t from 0 at the first to 1 at the last).
public class Spline : MonoBehaviour
{
	public Transform[] m_controlPoints;

	// Puts every control point on the spline's own position: the path shrinks to that point and follows the spline's transform.
	public void Reset()
	{
		foreach( Transform point in m_controlPoints )
			point.position = transform.position;
	}

	Vector3 Point( int i )
	{
		return m_controlPoints[ Mathf.Clamp( i, 0, m_controlPoints.Length - 1 ) ].position;
	}

	public Vector3 GetPosition( float t )
	{
		float f = Mathf.Clamp01( t ) * ( m_controlPoints.Length - 1 );
		int i = Mathf.Min( (int)f, Mathf.Max( m_controlPoints.Length - 2, 0 ) );
		float u = f - i;

		Vector3 p0 = Point( i - 1 );
		Vector3 p1 = Point( i );
		Vector3 p2 = Point( i + 1 );
		Vector3 p3 = Point( i + 2 );
		return 0.5f * ( 2.0f * p1 + ( p2 - p0 ) * u + ( 2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3 ) * u * u + ( 3.0f * p1 - p0 - 3.0f * p2 + p3 ) * u * u * u );
	}
}

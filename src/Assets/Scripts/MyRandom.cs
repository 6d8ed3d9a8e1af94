using UnityEngine;

// The game's random numbers, drawn from UnityEngine.Random.
public class MyRandom
{
	// min included, max excluded (safe as a list index)
	public static int Range( int min, int max )
	{
		return Random.Range( min, max );
	}

	public static float Range( float min, float max )
	{
		return Random.Range( min, max );
	}
}

/*
 * Spawns the firework prefab at a world point through the static Shoot. Shoot routes to the
 * instance stored in Start, which runs a coroutine that instantiates the prefab and renames the
 * copy one frame later.
 */
using System.Collections;
using UnityEngine;

public class Fireworks : MonoBehaviour
{
    public Transform firework;
    static private Fireworks gFireworks;

	private void Start ()
    {
        gFireworks = this;
    }

    public static void Shoot( Vector3 pos )
    {
        gFireworks.ShootFirework3D( pos );
    }

    private void ShootFirework2D( Vector2 position )
    {
        Ray ray = Camera.main.ScreenPointToRay( position );

        // The screen point becomes a world point 8 to 12 units along the camera ray.
        StartCoroutine( DoFirework( ray.GetPoint(Random.Range(8.0f,12.0f)) ) );
    }

    private void ShootFirework3D(Vector3 position)
    {
        StartCoroutine(DoFirework(position));
    }

    IEnumerator DoFirework(Vector3 pos)
    {
        Transform fireworkInstance = Instantiate(firework, pos, Quaternion.identity) as Transform;
        yield return true;
        fireworkInstance.name = "DoFirework";
    }
}

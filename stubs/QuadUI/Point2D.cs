// Stand-in for the Quad UI plug-in: the pixel point and the textured quad whose UV it sets.
public struct Point2D
{
	public int x, y;

	public Point2D(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}

// A struct, so each element (and each copy of a prefab) has its own.
public struct Quad2D
{
	public Point2D uv;

	public void UV(Point2D point)
	{
		uv = point;
	}
}

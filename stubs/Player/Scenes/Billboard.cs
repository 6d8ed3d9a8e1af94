// Stand-in for the Unity editor's scene file: the "Billboard" level.
using UnityEngine;

public static partial class Scenes
{
	// The billboard quad whose material shows the images listed in Data/imagelist.xml.
	static void BuildBillboard()
	{
		GameObject board = new GameObject("Billboard");
		board.AddComponent<Renderer>();
		board.AddComponent<URLTexture>();
	}
}

// Stand-in for the Unity editor's scene file: the "BootStrap" level.
using UnityEngine;

public static partial class Scenes
{
	// The web page sends its GameData to this object's attributeCallback; the arena named there loads.
	static void BuildBootStrap()
	{
		new GameObject("BootStrap").AddComponent<BootStrap>();
	}
}

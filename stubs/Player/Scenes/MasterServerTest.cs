// Stand-in for the Unity editor's scene file: the "MasterServerTest" level.
using UnityEngine;

public static partial class Scenes
{
	static void BuildMasterServerTest()
	{
		new GameObject("MasterServerTest").AddComponent<MasterServerTestScript>();
	}
}

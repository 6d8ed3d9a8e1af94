// Stand-in for the Unity editor's scene file: the "LevelLoader" level.
using UnityEngine;

public static partial class Scenes
{
	// The editor's arena menu; in the web player BootStrap.TheBootstrap (kept on the NetworkManager object) names the arena.
	static void BuildLevelLoader()
	{
		NetworkManagerObject(new GameObject("NetworkManager"));
		new GameObject("LevelLoader").AddComponent<LevelLoader>().splashScreen = Tex("splashScreen");
	}
}

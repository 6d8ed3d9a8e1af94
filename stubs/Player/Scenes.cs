// Stand-in for the Unity editor's build settings: the levels in build order; each is built in its own file under Scenes/,
// with the builders below.
using UnityEngine;

public static partial class Scenes
{
	public static void RegisterAll()
	{
		Engine.RegisterScene("FrontEnd", BuildFrontEnd);
		Engine.RegisterScene("stadium", BuildStadium);
		Engine.RegisterScene("rooftop", BuildRooftop);
		Engine.RegisterScene("ArenaBeach", BuildArenaBeach);
		Engine.RegisterScene("BootStrap", BuildBootStrap);
		Engine.RegisterScene("LevelLoader", BuildLevelLoader);
		Engine.RegisterScene("CharacterViewer", BuildCharacterViewer);
		Engine.RegisterScene("MasterServerTest", BuildMasterServerTest);
		Engine.RegisterScene("MasterServerLobby", BuildMasterServerLobby);
		Engine.RegisterScene("MainMenu", BuildMainMenu);
		Engine.RegisterScene("Billboard", BuildBillboard);
	}

	// blank art with a name, for every scene
	static Texture2D Tex(string name, int w = 2, int h = 2) { return new Texture2D(w, h) { name = name }; }

	// an object at a local position, shown (a renderer) if asked; Hit: shown, and the pointer hits it (a collider)
	static GameObject Obj(string name, Vector3 pos, Transform parent = null, bool shown = false)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = pos;
		if (shown) go.AddComponent<Renderer>();
		return go;
	}
	static GameObject Hit(string name, Vector3 pos, Transform parent = null)
	{
		GameObject go = Obj(name, pos, parent, true);
		go.AddComponent<BoxCollider>();
		return go;
	}
}

// Stand-in for the Unity editor's build settings: the levels in build order; each is built in its own file under Scenes/.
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
}

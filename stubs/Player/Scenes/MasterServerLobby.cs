// Stand-in for the Unity editor's scene file: the "MasterServerLobby" level.
using UnityEngine;

public static partial class Scenes
{
	// The lobby window (ConnectionGUIMasterServer, with the NetworkView its SetupPlayer RPC goes through) and ConnectionGUI;
	// MasterServerTestScript is the lobby's host: it registers this game and lists and connects to the hosts.
	static void BuildMasterServerLobby()
	{
		new GameObject("MasterServerTest").AddComponent<MasterServerTestScript>();
		GameObject lobby = new GameObject("ConnectionGUI");
		lobby.AddComponent<NetworkView>();
		lobby.AddComponent<ConnectionGUI>();
		ConnectionGUIMasterServer gui = lobby.AddComponent<ConnectionGUIMasterServer>();
		gui.splashScreen = Tex("splashScreen");
		gui.prefab = Engine.Prefab("Court");
		gui.character_1_1 = Engine.Prefab("character1_1");
		gui.character_1_2 = Engine.Prefab("character1_2");
		gui.character_2_1 = Engine.Prefab("character2_1");
		gui.character_2_2 = Engine.Prefab("character2_2");
	}
}

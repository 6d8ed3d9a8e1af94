using System.Collections;
using UnityEngine;

/// <summary>
/// Setup a UnityNetwork to use our replication scheme, rather than the internal object replication of Unity's
/// network subsystem
/// </summary>
public class ConnectionGUIMasterServer : MonoBehaviour
{
	private bool doneTesting = false;
	
	public  GameObject prefab;
	
	public 	string gameName = "AllStarBasketball";
	public 	int serverPort		= 12345;
	private	ConnectionTesterStatus natCapable           =  ConnectionTesterStatus.Undetermined;

	private  UnityEngine.Rect	windowRect;
	private bool			hideServerControls = false;
	
	// The guiUnver to drag ineditor in oder to setup the level
	public GameObject character_1_1;
	public GameObject character_1_2;
	public GameObject character_2_1;
	public GameObject character_2_2;
	public Texture splashScreen;
	
	public Vector3 character_1_1_pos = new Vector3(-2.202417f, 0f, 0.03743f);
	public Vector3 character_1_2_pos = new Vector3(-3.337524f, 0f, -2.122923f);
	public Vector3 character_2_1_pos = new Vector3(2.250875f, 0f, 0.03743f);
	public Vector3 character_2_2_pos = new Vector3(3.532444f, 0f, 1.831632f);
	
	/// <summary>
	/// ConnectionGUIMasterServer handles the master server gui and switching to game when a game is either hosted or connected...
	/// </summary>
	void Start()
	{
		// set the network params.
		MasterServer.ipAddress = "192.168.2.25";
		MasterServer.port = 12345;
		// The master server and NAT facilitator settings have to be in place before any host
		// registration or connect attempt uses them.
		Network.natFacilitatorIP =  "192.168.2.25";
		Network.natFacilitatorPort = 50000;
		
		// Set the centered position of the Window
		int left		= Screen.width / 2 - 150;
		// Computed once in Start, so a later resolution change does not recenter the window. For
		// example, 1920x1080 gives a 300x100 window at (810, 440).
		int top			= Screen.height / 2 - 100;
		windowRect		= new Rect(left, top, 300, 100);	
	}
	
	void OnFailedToConnectToMasterServer(NetworkConnectionError info) {
		Debug.Log("ConnectionGUIMasterServer  " + info);
	}
	
	void OnFailedToConnect(NetworkConnectionError info) {
		Debug.Log("ConnectionGUIMasterServer  " + info);
	}
	
	/// <summary>
	/// Kill the game GUI when a game hosts or connects...
	/// </summary>
	void OnGUI()

	{
		if (!hideServerControls)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width - 1, Screen.height - 1), splashScreen);
			// GUILayout.Window returns the dragged or resized rect. Storing it back keeps the
			// window where the user left it on the next OnGUI pass.
			windowRect 	= GUILayout.Window(0, windowRect, MakeWindow, "Server Controls");
		}
	} // end toGUI
	
	/// <summary>
	/// Make the connection and own the tests since we're setup to host
	/// </summary>
	void Awake()
	{
		// Start/Poll the connection test
		natCapable = Network.TestConnection();
		
		if (Network.HavePublicAddress())
		{
			Debug.Log("This machine has a public IP address");
		}
		else
		{
			Debug.Log("This machine has a private IP address");
		}	
	} // end Awake
	
	
	void OnConnectedToServer()
	{
		Debug.Log("Connected to server");
	}

	void OnDisconnectedFromServer()
	{
		Debug.Log("Disconnected from server");
	}
	
	
	void Update ()
	{
		// Doing some more NAT functionality
		if(doneTesting == false){
			// Network.TestConnection reports Undetermined until its test completes, so it has to
			// be polled frame by frame while doneTesting is false.
			TestConnection();
		}

	}
	
	void TestConnection(){
		// Start/Poll the connection test
		natCapable = Network.TestConnection();
	}
	
	void MakeWindow (int id)
	{
	} // end MakeWindow
	
	/// <summary>
	/// Spawns level objects
	/// </summary>
	/// <returns>
	/// The local game.
	/// </returns>
	IEnumerator GenerateLocalGame()
	{
		yield return new WaitForFixedUpdate();
		
		Object.Instantiate(prefab, transform.position, transform.rotation);
		
		yield return new WaitForFixedUpdate();
		
		// Setting the name drops the "(Clone)" suffix Unity adds, so lookups by prefab name still
		// match. Each spawn waits one fixed update.
		Object.Instantiate(character_2_1, character_2_1_pos, transform.rotation).name = character_2_1.name;
		
		yield return new WaitForFixedUpdate();
		
		Object.Instantiate(character_2_2, character_2_2_pos, transform.rotation).name = character_2_2.name;
		
		yield return new WaitForFixedUpdate();
		
		Object.Instantiate(character_1_1, character_1_1_pos, transform.rotation).name = character_1_1.name;
		
		yield return new WaitForFixedUpdate();
		
		Object.Instantiate(character_1_2, character_1_2_pos, transform.rotation).name = character_1_2.name;
		
		yield return new WaitForFixedUpdate();
	} // end GenerateLocalGame
	
	void OnPlayerConnected(NetworkPlayer player)
	{
		Debug.Log("Server: player " + player + " connected");

		// Runs once per connecting player, so every connection network-instantiates another prefab
		// and re-runs SetupPlayer on all peers.
		CreateWorld();
		
		// Tell Player he can start to setup the game with RPC functions
		networkView.RPC("SetupPlayer", RPCMode.All);
		
	}
	
	/// <summary>
	/// Clears the player's buffered RPCs in group 0, the group Network.Instantiate uses in this
	/// class, then destroys that player's network-instantiated objects.
	/// </summary>
	void OnPlayerDisconnected(NetworkPlayer player) {
		// Delete players RPC's / GameObjects
		Network.RemoveRPCs(player, 0);
		Network.DestroyPlayerObjects(player);
	}
	
	void CreateWorld()
	{
		Debug.Log("Create World");
		// Only instantiate the prefab on the server
		// Let the network instantiate the prefab on each remote client
		
		// Spawn a prefab as an example
		Network.Instantiate(prefab, transform.position, transform.rotation, 0);
	}
	
	[RPC]
	void SetupPlayer()
	{
		// Take different teams (offset off our spawn point)
		if (Network.peerType == NetworkPeerType.Client)
		{
			// RPCMode.All includes the sender, so the server runs this too. The server spawns team
			// 1 and each client spawns team 2, and each peer owns what it instantiates.
			Network.Instantiate(character_2_1, character_2_1_pos, transform.rotation, 0);
			Network.Instantiate(character_2_2, character_2_2_pos, transform.rotation, 0);
		}
		else if (Network.peerType == NetworkPeerType.Server)
		{
			Network.Instantiate(character_1_1, character_1_1_pos, transform.rotation, 0);
			Network.Instantiate(character_1_2, character_1_2_pos, transform.rotation, 0);
		}
		
		Debug.Log("Setting Up Player " + Network.peerType);
		// Hide the controls since we're joined into an opponents game
		hideServerControls = true;
	}
}

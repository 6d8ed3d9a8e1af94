/*
 * Registers this instance as a one-player server on a master server and draws a list of hosts
 * registered under the same game type, each with a button to connect to it.
 */
using UnityEngine;
 
public class MasterServerTestScript : MonoBehaviour
{	
	public string masterServerIPAddress = "127.0.0.1";  // set the corresponding IP address of the respective master server

	// Use this for initialization
	void Start()
	{
		MasterServer.ipAddress = masterServerIPAddress;
	}
	
	/// <summary>
	/// Awake runs before Start, so the address is set here before the host registers; Start assigns
	/// it again.
	/// </summary>
	void Awake()
	{
		MasterServer.ipAddress = masterServerIPAddress;
		Network.InitializeServer(1, 25002, !Network.HavePublicAddress());
		MasterServer.RegisterHost("Basketball", "samplehostgame");
	}
		
	// Update is called once per frame
	void Update()
	{
	
	}
	
	void OnGUI(){
		if(GUI.Button(new Rect(0,300,50,30), "Check"))
			MasterServer.RequestHostList("Basketball");
		
		// PollHostList returns the most recently received list, which a click on Check refreshes.
		HostData[] data = MasterServer.PollHostList();
		foreach(HostData element in data){
			GUILayout.BeginHorizontal();
			string name = element.gameName + " " + element.connectedPlayers + " / " + element.playerLimit;
			GUILayout.Label(name);
			GUILayout.Space(5);
			string hostInfo;
			hostInfo = "[";
			foreach (string host in element.ip)
				hostInfo = hostInfo + host + ":" + element.port + " ";
			hostInfo = hostInfo + "]";
			GUILayout.Label(hostInfo);
			GUILayout.Space(5);
			GUILayout.Label(element.comment);
			GUILayout.Space(5);
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("Connect")){
				Network.Connect(element);
			}
			GUILayout.EndHorizontal();
		}
	}
}

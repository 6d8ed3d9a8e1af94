using UnityEngine;


/// <summary>
/// Setup a UnityNetwork to use our replication scheme, rather than the internal object replication of Unity's
/// network subsystem.
/// 
/// For now, also just choose start and status.  Taking too long pulling the GUI and filling it in, so getting to a basic network
/// first then will bring in the new Unity networking GUI, right button, and build a lobby
/// </summary>
public class ConnectionGUI : MonoBehaviour
{
	public bool useNAT = false;

	/// <summary>
	/// IP address of client
	/// </summary>
	public string remoteIP = "127.0.0.1";

	bool m_bConnected = false;

	/// <summary>
	/// Get an object that we can't when drilling around the gui...
	/// </summary>
	private static ConnectionGUI s_ConnectionGUI = null;

	/// <summary>
	/// Save the connection gui in a static object...
	/// </summary>
	void Start()
	{
		// The last instance to run Start wins. Connection returns null until one has started.
		s_ConnectionGUI = this;
	}

	void Update()
	{
	}

	/// <summary>
	/// Do we have two players connected (us and someone else?)
	/// </summary>
	public bool Ready
	{
		get
		{
			// True only for exactly one peer: a client sees just the server, and a server sees one
			// client. Two or more connections report not ready.
			if (Network.connections.Length == 1)
				return true;
			else
				return false;
		}
	}

	/// <summary>
	/// Have we done a handjy connected?  Aka, before we get the other client within the tcp connection,
	/// there is no vector options
	/// </summary>
	public bool Connected
	{
		get
		{
			return m_bConnected;
		}
	}

	/// <summary>
	/// Public interface into the class.  Implemented this way, since the static variable
	/// exists outside the class uses...
	/// </summary>
	public static ConnectionGUI Connection
	{
		get
		{
			return s_ConnectionGUI;
		}
	}


	/// <summary>
	/// Send the number of connected players back
	/// </summary>
	public int ConnectedCount
	{
		get
		{
			int retVal = Network.connections.Length;
			// m_bConnected is set only by the client-side callbacks below. A client linked to a
			// server counts 1 + 1 = 2, while a server with one client counts 1.
			if (m_bConnected)
				retVal++;
			return retVal;
		}
	}


	void OnGUI()
	{
	}


	void OnConnectedToServer()
	{
		Debug.Log("Connected to server");
		m_bConnected = true;
	}

	void OnDisconnectedFromServer()
	{
		Debug.Log("Disconnected from server");
		m_bConnected = false;
	}

}

/*
 * Implements the game's NetworkInterface on a SmartFox client. FindGame reuses the shared
 * SmartFoxConnection or builds a new client and connects, and a successful connection sends a
 * login. A successful login reads the room list and joins the first open room, or creates a
 * two-user game room named after a numeric ID made from this machine's IP address. Listener
 * callbacks run only inside ProcessEvents, called from Update, which also flags a lost opponent
 * once a game has started. Outgoing game messages go out as extension requests keyed by command
 * name, and OnExtensionResponse sends the matching incoming ones to handlers that pass decoded
 * messages to NetworkManager.
 */
using System;
using System.Collections.Generic;

// Smartfox Libraries
using Sfs2X;
using Sfs2X.Logging;
using Sfs2X.Core;
using Sfs2X.Bitswarm;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

// Unity Libraries
using UnityEngine;

public class SmartfoxNetworkInterface : NetworkInterface
{
	public string lastServerIP = "127.0.0.1";
	public int lastServerPort = 9933;
    /// <summary>
    /// ReadRoomListAndJoin compares the server's user count with this; at or above it, the client
    /// disconnects and retries on the next entry of serverList.
    /// </summary>
    public static int USER_CAPACITY = 250;
	private string username = String.Empty;
    private string password = String.Empty;
    private string zone = "Basketball";
    public string[] serverList;
    /// <summary>
    /// Index into serverList: setServerList reads it as is, and getNextServer advances it and wraps
    /// it back to zero.
    /// </summary>
    public int serverNum;

    private string loginErrorMessage = String.Empty;
	public bool debug = false;

	// Smartfox objects
	private SmartFox smartFox;
	/// <summary>
	/// Set by a successful LOGIN event and cleared by LOGOUT. Connected needs it, and FindGame uses
	/// it to skip the login on a connection that is already open.
	/// </summary>
	private bool isLoggedIn = false;
	/// <summary>
	/// Guards against overlapping joins: set when a join or create request is sent, and cleared on
	/// a joined game room, a join or creation error, logout, Disconnect or Logout.
	/// </summary>
	private bool isJoining = false;
	private Room currentRoom;
	private int connectionRetries = 0;

	/// <summary>
	/// Set by Disconnect so the connection loss it causes does not raise a fatal error;
	/// OnConnectionLost resets it.
	/// </summary>
	private bool disconnecting=false;

    /// <summary>
    /// Per-type tally of received extension responses, indexed by ASBMessageType values cast to
    /// int.
    /// </summary>
    private int[] messageCount = new int[9];

    public override String GetCurrentRoom()
	{
		return currentRoom.Name;
	}

	override public void SendRoomTextMessage(String msg)
	{
		if (smartFox!=null && currentRoom!=null)
		{
			smartFox.Send(new Sfs2X.Requests.PublicMessageRequest(msg));
		}
	}

	/// <summary>
	/// Clears room and join state before dropping the socket; the CONNECTION_LOST event arrives
	/// later through ProcessEvents.
	/// </summary>
	override public void Disconnect()
	{
		disconnecting=true;
		base.Disconnect ();

		isJoining = false;
		currentRoom = null;
		LostConnection = false;
		OtherPlayerLostConnection=false;

        if (smartFox != null)
        {
            smartFox.Disconnect();
        }
		connectionRetries = 0;
	}
	/// <summary>
	/// Keeps the socket open; isLoggedIn is cleared only when the server's LOGOUT event reaches
	/// OnLogout.
	/// </summary>
	override public void Logout()
	{
		isJoining = false;
		currentRoom = null;
		LostConnection = false;
		OtherPlayerLostConnection=false;

        if (smartFox != null)
        {
            smartFox.Send(new LogoutRequest());
        }
		connectionRetries = 0;
	}
	
	override public void JoinRoom(String msg)
	{
		DoJoinRoom(msg);
	}

	/// <summary>
	/// True only when a client exists, its socket is up and a login has succeeded.
	/// </summary>
	override public bool Connected
	{
		get
		{
            if (smartFox == null)
            {
                return false;
            }

			if (smartFox.IsConnected)
			{
				return isLoggedIn;
			}
			return false;
		}
	}

    /// <summary>
    /// Picks the entry at the current serverNum, so serverNum must already be a valid index into
    /// servers.
    /// </summary>
    public void setServerList( string[] servers )
    {
        serverList = servers;
        lastServerIP = serverList[serverNum];
        Debug.Log("Smartfox Server List:"+serverList);
        Debug.Log("Server IP:"+lastServerIP);
    }

    /// <summary>
    /// Example: with three servers and serverNum 2, it becomes 3, wraps to 0, and serverList[0]
    /// becomes lastServerIP.
    /// </summary>
    private string getNextServer()
    {
        serverNum += 1;
        if (serverNum >= serverList.Length)
        {
            serverNum = 0;
        }

        lastServerIP = serverList[serverNum];
        return lastServerIP;
    }

	override public void FindGame()
	{

        // Fetches the socket policy from the target host, waiting up to 500 ms, before any socket
        // is opened.
        Security.PrefetchSocketPolicy(lastServerIP, lastServerPort, 500);

        Debug.Log("FindGame:"+lastServerIP);

        base.Connect(lastServerIP, lastServerPort, String.Empty, String.Empty, zone);

        // let's try to use the parent application smartfox connection
        if (SmartFoxConnection.Connection != null)
        {
            smartFox = SmartFoxConnection.Connection;
        }
        else
        {
            smartFox = new SmartFox(debug);
        }

        // An already-open shared connection keeps its listeners, so none are added here; a
        // logged-in client goes straight to room selection.
        if (smartFox.IsConnected)
        {

            currentRoom = null;
            LostConnection = false;
            OtherPlayerLostConnection = false;

            if (!isLoggedIn)
            {
                smartFox.Send(new LoginRequest(username, password, zone));
            }
            else
            {
                ReadRoomListAndJoin();
            }
        }
        else
        {
		    // Listeners go on before Connect so OnConnection hears the result. OnConnectionLost
		    // removes them all, so each reconnect adds exactly one fresh set.
		    RegisterCallbacks();

            Debug.Log("Connecting to :"+lastServerIP);

            smartFox.Connect(lastServerIP, lastServerPort);
        }
	}

	/// <summary>
	/// The room creator names the room after this same IP-derived ID, so a match means this player
	/// created the room and plays Home; a player who joined someone else's room is the Visitor.
	/// With no room yet, Home is returned.
	/// </summary>
	override public TeamSide GetMyTeamSide()
	{
		if (currentRoom == null)
		{
            return TeamSide.TS_Home;
		}
		
        ulong myname = NetworkManager.MakeStringID(NetworkManager.GetMyIPAddress());
		if (currentRoom.Name == myname.ToString())
		{
			return TeamSide.TS_Home;
		}
		else
		{
			return TeamSide.TS_Visitor;
		}

	}

    // Register SmartFox event listeners
    private void RegisterCallbacks()
    {
        smartFox.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        smartFox.AddEventListener(SFSEvent.LOGIN, OnLogin);
        smartFox.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
        smartFox.AddEventListener(SFSEvent.LOGOUT, OnLogout);
        smartFox.AddEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
        smartFox.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnJoinRoomError);
        smartFox.AddEventListener(SFSEvent.ROOM_CREATION_ERROR, OnJoinRoomError);
        smartFox.AddEventListener(SFSEvent.PUBLIC_MESSAGE, OnPublicMessage);
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        smartFox.AddLogListener(LogLevel.DEBUG, OnDebugMessage);
    }

    // Unregister SmartFox event listeners
    private void UnRegisterCallbacks()
    {
        smartFox.RemoveAllEventListeners();
    }

    #region SFSEvent listeners
    /// <summary>
    /// On success the client is stored in SmartFoxConnection so later FindGame calls reuse it, and
    /// then the login is sent. On failure a fatal message is raised and scene 0 is loaded.
    /// </summary>
    public void OnConnection(BaseEvent evt)
    {
        bool success = (bool)evt.Params["success"];
        string error = (string)evt.Params["errorMessage"];

        if (success)
        {
            this.connectionRetries = 0;

            SmartFoxConnection.Connection = smartFox;

            smartFox.Send( new LoginRequest(username, password, zone));
        }
        else
        {
			NetworkManager.Fatal("Unable To Connect. Try Again.");
			Application.LoadLevel(0);
		}

    } // OnConnection

    /// <summary>
    /// Removing every listener lets the next FindGame register a fresh set without duplicate
    /// callbacks.
    /// </summary>
    public void OnConnectionLost(BaseEvent evt)
    {
        Debug.Log("Connection Lost");
		if (!disconnecting)
		{
			NetworkManager.Fatal("Connection Lost");
		}

        UnRegisterCallbacks();
		disconnecting=false;
		LostConnection = true;
    } // OnConnectionLost

    public void OnLogin(BaseEvent evt)
    {
        try
        {
            // A LOGIN event with no "success" key counts as success; only an explicit false is
            // treated as an error.
            if (evt.Params.ContainsKey("success") && !(bool)evt.Params["success"])
            {
                loginErrorMessage = (String)evt.Params["errorMessage"];
                Debug.Log("Login error: " + loginErrorMessage);
            }
			else
			{
				this.isLoggedIn = true;
				Debug.Log("Logged in successfully");

                ReadRoomListAndJoin();
			}
		}
		catch (System.Exception e)
		{
            Debug.Log("Exception handling login request: " + e.Message + " " + e.StackTrace);
		}
    } // OnLogin
	
	public void OnLoginError(BaseEvent evt)
	{
		Debug.Log("Login error: " + (String)evt.Params["errorMessage"]);
	} // OnLoginError
	
	private void OnLogout(BaseEvent evt)
    {
        Debug.Log("Logging Out");
        this.isLoggedIn = false;
        this.isJoining = false;
    } // OnLogout

    public void OnDebugMessage(BaseEvent evt)
    {
        String msg = (String)evt.Params["message"];
        Debug.Log("[SFS DEBUG] " + msg);
    } // OnDebugMessage

    #endregion

    /// <summary>
    /// Room selection, reached after login, after a join that lands in the lobby, or from FindGame
    /// on an already-logged-in connection.
    /// </summary>
    private void ReadRoomListAndJoin()
    {
        Debug.Log("Room list: ");
        List<Room> rlist = smartFox.RoomManager.GetRoomList();
        List<String> agames = new List<String>();

        // Max our per-server User Capacity.
        if ( smartFox.UserManager.UserCount >= USER_CAPACITY )
        {
            Disconnect();
            // hear this connection's loss now, before the next one's listeners are registered
            smartFox.ProcessEvents();
            getNextServer();
            FindGame();

            return;
        }

        foreach (Room r in rlist)
        {
            // Only visible, unlocked, non-lobby rooms holding zero or one user qualify as open
            // games.
            if (r.IsHidden || r.IsPasswordProtected || r.Name=="The Lobby" || r.UserCount>1)
            {
            }
            else
            {
                agames.Add(r.Name);
            }
        }

        if (agames.Count > 0)
        {
            // Takes the first open room in the order the room manager lists them.
            DoJoinRoom(agames[0]);
        }
        else
        {
            // With no open room, this player creates one named after its own ID, which
            // GetMyTeamSide later matches to choose the Home side.
            ulong myname = NetworkManager.MakeStringID(NetworkManager.GetMyIPAddress());
            CreateAndJoinNewRoom(myname.ToString());
        }
    }

    /// <summary>
    /// Builds a two-player game room with no spectators. The true argument asks the server to join
    /// the creator automatically, and isJoining is set so OnJoinRoom accepts the resulting
    /// ROOM_JOIN.
    /// </summary>
    private void CreateAndJoinNewRoom(String newRoomName)
    {
        RoomSettings settings = new RoomSettings(newRoomName);
        settings.GroupId = "game";
        settings.IsGame = true;
        settings.MaxUsers = 2;
        settings.MaxSpectators = 0;
        settings.Extension = null;

        isJoining = true;
        // We want to leave our current room before joining a new one (the default behaviour anyway)
        smartFox.Send(new CreateRoomRequest(settings, true, smartFox.LastJoinedRoom));
    }

    /// <summary>
    /// While an earlier join is pending, the call returns without sending anything.
    /// </summary>
    private void DoJoinRoom(String roomName)
    {
        if (isJoining)
        {
            // if we called join before our first join completes..bail
            return;
        }

        this.isJoining = true;
        Debug.Log("Joining room: " + roomName);

        // Join room without entering a password
        if (smartFox.LastJoinedRoom == null)
        {
            smartFox.Send(new JoinRoomRequest(roomName));
        }
        else
        {
            // We want to leave our current room before joining a new one (the default behaviour anyway)
            smartFox.Send(new JoinRoomRequest(roomName, String.Empty, smartFox.LastJoinedRoom.Id));
        }
    }



    /// <summary>
    /// ROOM_JOIN events are ignored unless a join is pending. Landing in the lobby starts another
    /// room search instead of completing the join.
    /// </summary>
    private void OnJoinRoom(BaseEvent evt)
    {
        if (isJoining)
        {
            Room room = (Room)evt.Params["room"];
            if (room.Name == "The Lobby")
            {
                ReadRoomListAndJoin();
            }
            else
            {
                Debug.Log("Room " + room.Name + " joined successfully");
                isJoining = false;
                currentRoom = room;
            }
        }
    } // OnJoinRoom

    // a refused join or room creation: the next join may go
    private void OnJoinRoomError(BaseEvent evt)
    {
        Debug.Log("Room join error: " + (String)evt.Params["errorMessage"]);
        isJoining = false;
    } // OnJoinRoomError

    /// <summary>
    /// Room chat text is read as a serialized game message, the counterpart of SendRoomTextMessage.
    /// </summary>
    private void OnPublicMessage(BaseEvent evt)
    {
        String msg = (string)evt.Params["message"];
        User sender = (User)evt.Params["sender"];

        BaseASBMessage message = ASBMessageHandler.DeserializeObject(msg);
        NetworkManager.RecieveMessage(message);
    } // OnPublicMessage

    /// <summary>
    /// Sends each command name to its handler and counts it. An unrecognised command leaves midx at
    /// 0, so it is counted at index 0.
    /// </summary>
    private void OnExtensionResponse(BaseEvent evt)
    {
        int midx = 0;
        if (evt.Params.ContainsKey("cmd"))
        {
            String extCmd = (String)evt.Params["cmd"];
            ISFSObject param = (SFSObject)evt.Params["params"];

            if (extCmd == "rpc")
            {
                HandleRPC(param);
                midx = (int)ASBMessageType.MT_RPC;
            }
            else if (extCmd == "score")
            {
                HandleScoreUpdate(param);
                midx = (int)ASBMessageType.MT_ScoreUpdate;
            }
            else if (extCmd == "player")
            {
                HandlePlayerUpdate(param);
                midx = (int)ASBMessageType.MT_PlayerUpdate;
            }
            else if (extCmd == "heartbeat")
            {
                HandleHeartbeat(param);
                midx = (int)ASBMessageType.MT_HeartBeat;
            }
            else if (extCmd == "state")
            {
                HandleCharacterStateMessage(param);
                midx = (int)ASBMessageType.MT_CharacterState;
            }
            else if (extCmd == "basketball")
            {
                HandleBasketballMessage(param);
                midx = (int)ASBMessageType.MT_BallUpdate;
            }
			messageCount[midx]++;
        }
    } // OnExtensionResponse
	
	/// <summary>
	/// Each Send method puts the serialized message under "Data", the key its Handle counterpart
	/// reads, using the command name that OnExtensionResponse matches.
	/// </summary>
	override public void SendCharacterStateMessage(PreparedStateChangeMessage msg)
	{

        SFSObject param = new SFSObject();

        String h = ASBMessageHandler.SerializeObject(msg);
        param.PutUtfString("Data", h);
        smartFox.Send(new ExtensionRequest("state", param));


	}
	
	public void HandleCharacterStateMessage ( ISFSObject param )
	{

        // The "as" cast yields null when the decoded object is of another type, and that null is
        // passed on unchanged.
        PreparedStateChangeMessage psc = ASBMessageHandler.DeserializeObject(param.GetUtfString("Data")) as PreparedStateChangeMessage;
		NetworkManager.HandleStateChangeMessage(psc);

	}
	
	override public void SendBasketballMessage(BasketballMessage msg)
	{
        SFSObject param = new SFSObject();

        String h = ASBMessageHandler.SerializeObject(msg);
        param.PutUtfString("Data", h);
        smartFox.Send(new ExtensionRequest("basketball", param));
	}
	public void HandleBasketballMessage ( ISFSObject param )
	{
        BasketballMessage bb = ASBMessageHandler.DeserializeObject(param.GetUtfString("Data")) as BasketballMessage;
		NetworkManager.HandleBasketballMessage(bb);
	}
	
	/// <summary>
	/// RPC fields are sent one by one instead of as a serialized string. The char is cast to a
	/// byte, so only its low 8 bits travel; for example, 'A' (65) round-trips unchanged.
	/// </summary>
	override public void SendRPC(RPCMessage rpc)
	{
        SFSObject param = new SFSObject();

        param.PutInt("RPCType", rpc.mRPCType);
        param.PutByte("charVal", ((byte)(rpc.charVal)));
        param.PutInt("intVal", rpc.intVal);
        param.PutFloat("floatVal", rpc.floatVal);
        // Vectors are flattened to x, y, z arrays, which HandleRPC rebuilds from indices 0 to 2.
        param.PutFloatArray("vectorVal", new float[] { rpc.vectorVal.x, rpc.vectorVal.y, rpc.vectorVal.z });
        param.PutFloatArray("vectorVal2", new float[] { rpc.vectorVal2.x, rpc.vectorVal2.y, rpc.vectorVal2.z });

        smartFox.Send(new ExtensionRequest("rpc", param));
	}

	public void HandleRPC ( ISFSObject param )
	{
        RPCMessage msg = new RPCMessage();

        msg.mRPCType = param.GetInt("RPCType");
		msg.charVal = (char)param.GetByte("charVal");
		msg.intVal = param.GetInt("intVal");
		msg.floatVal = param.GetFloat("floatVal");
		float[] v = param.GetFloatArray("vectorVal"), v2 = param.GetFloatArray("vectorVal2");
		msg.vectorVal = new Vector3(v[0], v[1], v[2]);
		msg.vectorVal2 = new Vector3(v2[0], v2[1], v2[2]);

		NetworkManager.HandleRPCMessage(msg);
	}
	
	override public void SendHeartbeat(HeartBeatMessage msg)
	{

        SFSObject param = new SFSObject();

        String h = ASBMessageHandler.SerializeObject(msg);
        param.PutUtfString("Data", h);
		smartFox.Send(new ExtensionRequest("heartbeat", param));
	}
	public void HandleHeartbeat( ISFSObject param )
	{
        HeartBeatMessage hb = ASBMessageHandler.DeserializeObject(param.GetUtfString("Data")) as HeartBeatMessage;
        NetworkManager.HandleHeartbeat(hb);
	}

	override public void SendPlayerUpdate(PlayerUpdateMessage msg)
	{

        SFSObject param = new SFSObject();

        String h = ASBMessageHandler.SerializeObject(msg);
        param.PutUtfString("Data", h);
		smartFox.Send(new ExtensionRequest("player", param));
	}
	public void HandlePlayerUpdate( ISFSObject param )
	{
        PlayerUpdateMessage p = ASBMessageHandler.DeserializeObject(param.GetUtfString("Data")) as PlayerUpdateMessage;
        NetworkManager.HandlePlayerUpdate(p);
	}

	override public void SendScoreUpdate(ScoreUpdateMessage score)
	{

        SFSObject param = new SFSObject();

        String h = ASBMessageHandler.SerializeObject(score);
        param.PutUtfString("Data", h);
		smartFox.Send(new ExtensionRequest("score", param));
	}
	
	public void HandleScoreUpdate ( ISFSObject param )
	{

        ScoreUpdateMessage s = ASBMessageHandler.DeserializeObject(param.GetUtfString("Data")) as ScoreUpdateMessage;
        NetworkManager.HandleScoreUpdate(s);
	}

	/// <summary>
	/// Each label moves down 32 pixels from y = 10, and the return value is the next free row.
	/// Example: connected and logged in with no room gives 42, then 74, and 106 is returned.
	/// </summary>
	override public int DrawDebugText () {

		int startguiy=10;

		if( SmartFoxConnection.Connection != null && SmartFoxConnection.Connection.IsConnected ) {
			GUI.Label( new Rect(10, startguiy+=32, 300, 32), "Connected to Smartfox Server" );
		}

		if (isLoggedIn)
		{
			GUI.Label( new Rect(10, startguiy+=32, 300, 32), "Logged In as: " + username);
		}
		else {
			GUI.Label( new Rect(10, startguiy+=32, 300, 32), "Not Logged In!");			
		}

		if ( currentRoom != null )
		{
			startguiy+=32;

			GUI.Label( new Rect(10, startguiy, 300, 32), "Currently In Room: "+ currentRoom.Name);

			foreach (User u in currentRoom.UserList)
			{
				startguiy+=32;
				GUI.Label( new Rect(20, startguiy, 300, 32), "Users: "+ u.Name);
			}
			startguiy+=32;
			GUI.Label( new Rect(20, startguiy, 300, 32), "SIDE: "+ GetMyTeamSide().ToString());
		}

		startguiy+=32;
		return startguiy;
	}

	/// <summary>
	/// Every SmartFox listener in this class runs inside ProcessEvents, so events are handled only
	/// as often as this is called.
	/// </summary>
	override public void Update()	// called in MonoBehaviour::Update
	{
        if (smartFox != null)
        {
            smartFox.ProcessEvents();

            // Deal with a lost opponent
            if (currentRoom != null
                && NetworkManager.GameStarted
                && UserCount() != 2 )
            {
                Debug.Log("currentRoom:" + currentRoom);
                Debug.Log("NetworkManager.GameStarted:" + NetworkManager.GameStarted);
                Debug.Log("UserCount():" + UserCount());
                OtherPlayerLostConnection = true;
            }
        }
	}

	override public int UserCount()
	{
		if (currentRoom != null)
		{
			return currentRoom.UserCount;
		}
		return 0;
	}
	
	override public String GetUserName()
	{
		return NetworkManager.UserName;
	}

	/// <summary>
	/// Returns the first room user whose name differs from NetworkManager.UserName. It returns
	/// "Computer" when not connected, when there is no room, or when no other user is present.
	/// </summary>
	override public String GetOpponentUserName()
	{
		if (Connected && currentRoom!=null)
		{
			foreach (User u in currentRoom.UserList)
			{
				if (u.Name!=GetUserName())
				{
					return u.Name;
				}
			}
		}
		return "Computer";
	}


}

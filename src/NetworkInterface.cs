using System;

// The transport NetworkManager talks through; SmartfoxNetworkInterface is the one in use
public abstract class NetworkInterface
{
	public bool LostConnection = false;
	public bool OtherPlayerLostConnection = false;

	public abstract String GetCurrentRoom();
	public abstract void SendRoomTextMessage(String msg);
	public abstract void Logout();
	public abstract void JoinRoom(String room);
	public abstract bool Connected { get; }
	public abstract void FindGame();
	public abstract TeamSide GetMyTeamSide();

	public abstract void SendCharacterStateMessage(PreparedStateChangeMessage msg);
	public abstract void SendBasketballMessage(BasketballMessage msg);
	public abstract void SendRPC(RPCMessage rpc);
	public abstract void SendHeartbeat(HeartBeatMessage msg);
	public abstract void SendPlayerUpdate(PlayerUpdateMessage msg);
	public abstract void SendScoreUpdate(ScoreUpdateMessage score);

	// draws the interface's state with GUI.Label from the top; returns the next free y
	public abstract int DrawDebugText();
	public abstract void Update();
	public abstract int UserCount();
	public abstract String GetUserName();
	public abstract String GetOpponentUserName();

	public virtual void Disconnect()
	{
	}

	// a new connection starts with no lost-connection state left from the last one
	public virtual void Connect(String ip, int port, String user, String password, String zone)
	{
		LostConnection = false;
		OtherPlayerLostConnection = false;
	}
}

using UnityEngine;
using Sfs2X;

// Lives on the "NetworkManager" prefab for the whole run. Every send applies its message here
// (the receivers below are the only way the game reaches those effects) and, when connected,
// hands it to the interface, whose other end calls the same receivers.
public class NetworkManager : MonoBehaviour
{
	public static NetworkManager Manager;
	public static bool GameStarted;
	public static float TimeScale = 1.0f;
	public static bool Error { get; private set; }
	public static float PacketTime { get; private set; }

	// a rematch names the room to join here (TeamSelection clears it again when the front end starts)
	public string AutoJoinRoom
	{
		get { return autoJoinRoom; }
		set
		{
			autoJoinRoom = value;
			if (value != string.Empty)
			{
				joiningRoom = value;
			}
		}
	}

	public bool showDebugText = false;
	public float heartbeatInterval = 0.2f;

	static SmartfoxNetworkInterface gInterface;
	string autoJoinRoom = string.Empty;
	string joiningRoom = string.Empty;

	// heartbeat state
	static int heartbeatSequence;
	static int lastReceivedSequence = -1;
	static int lastAckedSequence = -1;
	static float[] heartbeatSendTimes = new float[64];
	static float nextHeartbeatTime;
	static float lastHeardTime;
	// a game has run over the connection; our own Disconnect/Logout clears it (its lost-connection event is no error)
	static bool online;

	static SmartfoxNetworkInterface TheInterface
	{
		get
		{
			if (gInterface == null)
			{
				gInterface = new SmartfoxNetworkInterface();
				gInterface.setServerList(new string[] { gInterface.lastServerIP });
			}
			return gInterface;
		}
	}

	public SmartfoxNetworkInterface Interface
	{
		get { return TheInterface; }
	}

	public static bool Connected
	{
		get { return TheInterface.Connected; }
	}

	public static string UserName
	{
		get
		{
			SmartFox sfs = SmartFoxConnection.Connection;
			if (sfs != null && sfs.MySelf != null)
			{
				return sfs.MySelf.Name;
			}
			return string.Empty;
		}
	}

	void Awake()
	{
		Manager = this;
		DontDestroyOnLoad(gameObject);
	}

	public static TeamSide GetMyTeamSide()
	{
		if (Connected)
		{
			return TheInterface.GetMyTeamSide();
		}
		return TeamSide.TS_Home;
	}

	public static int UserCount()
	{
		return TheInterface.UserCount();
	}

	public static string GetUserName()
	{
		return TheInterface.GetUserName();
	}

	public static string GetOpponentUserName()
	{
		return TheInterface.GetOpponentUserName();
	}

	public static void FindGame()
	{
		TheInterface.FindGame();
	}

	public static void Reset()
	{
		Error = false;
		GameStarted = false;
		PacketTime = 0.0f;
		heartbeatSequence = 0;
		lastReceivedSequence = -1;
		lastAckedSequence = -1;
		nextHeartbeatTime = 0.0f;
	}

	public static void Fatal(string msg)
	{
		if (Error)
		{
			return;
		}
		Error = true;
		ErrorBoxManager.Fatal(msg);
	}

	// FNV-1a: the same string gives the same id on every machine
	public static ulong MakeStringID(string s)
	{
		ulong id = 14695981039346656037UL;
		foreach (char c in s)
		{
			id = (id ^ c) * 1099511628211UL;
		}
		return id;
	}

	public static string GetMyIPAddress()
	{
		return Network.player.ipAddress;
	}

	public void Disconnect()
	{
		GameStarted = false;
		online = false;
		Interface.Disconnect();
	}

	public void Logout()
	{
		GameStarted = false;
		online = false;
		Interface.Logout();
	}

	void Update()
	{
		Interface.Update();

		if (Connected && GameStarted)
		{
			online = true;
			if (Time.realtimeSinceStartup >= nextHeartbeatTime)
			{
				nextHeartbeatTime = Time.realtimeSinceStartup + heartbeatInterval;
				SendHeartbeat();
			}
		}

		if (online && GameStarted && Interface.LostConnection)
		{
			Fatal("Connection Lost");
		}
		if (online && GameStarted && Interface.OtherPlayerLostConnection)
		{
			Fatal("Opponent has stopped responding");
		}

		// once in the auto-join room and back at the team selection, the front end takes over
		if (joiningRoom != string.Empty && Connected)
		{
			if (UserCount() == 0 || Interface.GetCurrentRoom() != joiningRoom)
			{
				Interface.JoinRoom(joiningRoom);
			}
			else if (TeamSelection.TheTeamSelection != null && FrontEndScript.TheFrontEnd != null)
			{
				FrontEndScript.TheFrontEnd.JoinRoom(joiningRoom);
				joiningRoom = string.Empty;
			}
		}
	}

	void OnApplicationQuit()
	{
		Interface.Disconnect();
	}

	void OnGUI()
	{
		if (showDebugText)
		{
			int y = Interface.DrawDebugText();
			GUI.Label(new Rect(10, y, 300, 32), "Packet time: " + PacketTime + "  Last heard: " + lastHeardTime);
		}
	}

	#region Send side

	public static void SendRPC(RPCType type, char charVal, int intVal)
	{
		SendRPC(type, charVal, intVal, 0.0f, Vector3.zero, Vector3.zero);
	}

	public static void SendRPC(RPCType type, char charVal, int intVal, float floatVal)
	{
		SendRPC(type, charVal, intVal, floatVal, Vector3.zero, Vector3.zero);
	}

	public static void SendRPC(RPCType type, char charVal, int intVal, float floatVal, Vector3 vectorVal, Vector3 vectorVal2)
	{
		RPCMessage msg = new RPCMessage();
		msg.mRPCType = (int)type;
		msg.charVal = charVal;
		msg.intVal = intVal;
		msg.floatVal = floatVal;
		msg.vectorVal = vectorVal;
		msg.vectorVal2 = vectorVal2;

		if (Connected)
		{
			TheInterface.SendRPC(msg);
		}
		// a ping only means something to the other side
		if (type != RPCType.RPC_Ping)
		{
			HandleRPCMessage(msg);
		}
	}

	public static void SendPlayerStateChangeMessage(PreparedStateChangeMessage msg)
	{
		if (Connected)
		{
			TheInterface.SendCharacterStateMessage(msg);
		}
		HandleStateChangeMessage(msg);
	}

	// only path messages are applied here too; loose-ball packets are for the other side
	public static void SendBasketballUpdate(BasketballMessage msg)
	{
		if (Connected)
		{
			TheInterface.SendBasketballMessage(msg);
		}
		if (msg.followPath)
		{
			HandleBasketballMessage(msg);
		}
	}

	public static void SendScoreUpdate(int shooterControlId, int points)
	{
		TeamManager tm = TeamManager.GetTeamManager();
		if (tm == null)
		{
			return;
		}
		PlayerStatistics shooter = tm.stats[shooterControlId / 2].GetPlayerStats(shooterControlId % 2);
		shooter.Score += points;
		if (points == 3)
		{
			shooter.ThreePoints++;
		}

		ScoreUpdateMessage msg = new ScoreUpdateMessage(tm, shooterControlId, points);
		if (Connected)
		{
			TheInterface.SendScoreUpdate(msg);
		}
		HandleScoreUpdate(msg);
	}

	public static void SetTeamOffense(TeamSide side)
	{
		SendRPC(RPCType.RPC_Offense, (char)side, 0, 0.0f);
	}

	public static void SetGameState(EGameState state, int shotclockBuzzer)
	{
		SendRPC(RPCType.RPC_GameState, (char)shotclockBuzzer, (int)state, 0.0f);
	}

	public static void SendPlayerUpdate(PlayerUpdateMessage msg)
	{
		if (Connected)
		{
			TheInterface.SendPlayerUpdate(msg);
		}
	}

	static void SendHeartbeat()
	{
		HeartBeatMessage hb = new HeartBeatMessage((int)GetMyTeamSide(), ++heartbeatSequence, lastReceivedSequence);
		if (MainGUI.TheGUI != null)
		{
			hb.m_clock = MainGUI.TheGUI.m_timeLeft;
			hb.m_shotClock = MainGUI.TheGUI.m_shotClockTimeLeft;
		}
		heartbeatSendTimes[heartbeatSequence % heartbeatSendTimes.Length] = Time.realtimeSinceStartup;
		TheInterface.SendHeartbeat(hb);
	}

	#endregion

	#region Receive side

	public static void RecieveMessage(BaseASBMessage msg)
	{
		if (msg == null)
		{
			return;
		}
		switch (msg.MessageType)
		{
			case ASBMessageType.MT_ScoreUpdate:
				HandleScoreUpdate((ScoreUpdateMessage)msg);
				break;
			case ASBMessageType.MT_PlayerUpdate:
				HandlePlayerUpdate((PlayerUpdateMessage)msg);
				break;
			case ASBMessageType.MT_RPC:
				HandleRPCMessage((RPCMessage)msg);
				break;
			case ASBMessageType.MT_BallUpdate:
				HandleBasketballMessage((BasketballMessage)msg);
				break;
			case ASBMessageType.MT_HeartBeat:
				HandleHeartbeat((HeartBeatMessage)msg);
				break;
			case ASBMessageType.MT_CharacterState:
				HandleStateChangeMessage((PreparedStateChangeMessage)msg);
				break;
		}
	}

	// the controller of a character in this scene, or null
	static CharacterStateController GetController(int controlId)
	{
		TeamManager tm = TeamManager.GetTeamManager();
		if (tm == null)
		{
			return null;
		}
		GameObject character = tm.GetObjectByControlID(controlId);
		if (character == null)
		{
			return null;
		}
		return character.GetComponent<CharacterStateController>();
	}

	public static void HandleStateChangeMessage(PreparedStateChangeMessage msg)
	{
		CharacterStateController csc = GetController(msg.controllerId);
		if (csc != null)
		{
			csc.ExecuteStateChange(msg);
		}
	}

	public static void HandlePlayerUpdate(PlayerUpdateMessage msg)
	{
		CharacterStateController csc = GetController(msg.controlId);
		if (csc != null)
		{
			csc.ReceiveUpdate(msg);
		}
	}

	public static void HandleBasketballMessage(BasketballMessage msg)
	{
		BasketballScript ball = BasketballScript.GetBasketballScript();
		if (ball != null && TeamManager.GetTeamManager() != null)
		{
			ball.UpdateBallPosition(msg);
		}
	}

	public static void HandleScoreUpdate(ScoreUpdateMessage msg)
	{
		TeamManager tm = TeamManager.GetTeamManager();
		BasketballScript ball = BasketballScript.GetBasketballScript();
		if (tm == null || ball == null)
		{
			return;
		}
		for (int i = 0; i < 4; i++)
		{
			PlayerStatistics to = tm.stats[i / 2].GetPlayerStats(i % 2);
			PlayerStatistics from = msg.playerStats[i];
			to.Score = from.Score;
			to.Attempts = from.Attempts;
			to.Blocks = from.Blocks;
			to.Passes = from.Passes;
			to.Steals = from.Steals;
			to.Rebounds = from.Rebounds;
			to.ThreePoints = from.ThreePoints;
		}
		ball.SetShooter(tm.GetObjectByControlID(msg.lastShooterControllerId));
		ball.SetPotentialScore(msg.points);
		ball.DoScoreEffects();
	}

	public static void HandleHeartbeat(HeartBeatMessage msg)
	{
		lastReceivedSequence = msg.m_sequenceNumber;
		if (msg.m_ackSequenceNumber > lastAckedSequence && msg.m_ackSequenceNumber <= heartbeatSequence)
		{
			lastAckedSequence = msg.m_ackSequenceNumber;
			float roundTrip = Time.realtimeSinceStartup - heartbeatSendTimes[lastAckedSequence % heartbeatSendTimes.Length];
			PacketTime = roundTrip * 0.5f;
		}
		// the home side runs the clocks
		if (GetMyTeamSide() == TeamSide.TS_Visitor && msg.m_playerId == (int)TeamSide.TS_Home && MainGUI.TheGUI != null)
		{
			MainGUI.TheGUI.ClientSetClockInfo(msg.m_clock, msg.m_shotClock);
		}
	}

	public static void HandleRPCMessage(RPCMessage msg)
	{
		TeamManager tm = TeamManager.GetTeamManager();
		MainGUI gui = MainGUI.TheGUI;
		TeamSelection ts = TeamSelection.TheTeamSelection;
		CharacterStateController csc = null;

		switch ((RPCType)msg.mRPCType)
		{
			case RPCType.RPC_AttachBall:
				csc = GetController(msg.intVal);
				if (csc != null)
				{
					csc.AttachBall((CharacterState)msg.charVal);
				}
				break;
			case RPCType.RPC_DetachBall:
				csc = GetController(msg.intVal);
				if (csc != null)
				{
					csc.DetachBall();
				}
				break;
			case RPCType.RPC_StartClock:
				if (gui != null)
				{
					gui.StartClock();
				}
				break;
			case RPCType.RPC_StopClock:
				if (gui != null)
				{
					gui.StopClock();
				}
				break;
			case RPCType.RPC_NextPeriod:
				if (gui != null)
				{
					gui.NextPeriod();
				}
				break;
			case RPCType.RPC_PlayerReady:
				if (tm != null && msg.intVal != (int)GetMyTeamSide())
				{
					tm.OtherPlayerReady = true;
				}
				break;
			case RPCType.RPC_GameState:
				if (tm != null)
				{
					tm.ClientSetGameState((EGameState)msg.intVal);
					if (msg.charVal != '\0' && gui != null)
					{
						gui.PlayShotclockViolation();
					}
				}
				break;
			case RPCType.RPC_Offense:
				if (tm != null)
				{
					tm.ClientSetOffense((TeamSide)msg.charVal);
				}
				break;
			case RPCType.RPC_TeamSelect:
				if (ts != null)
				{
					ts.TeamChange((TeamSide)msg.charVal, msg.intVal != 0, (int)msg.floatVal);
				}
				break;
			case RPCType.RPC_LockTeamSelect:
				if (ts != null)
				{
					ts.LockInTeam((TeamSide)msg.charVal, msg.intVal == 1, (int)msg.floatVal);
				}
				break;
			case RPCType.RPC_SelectArena:
				if (ts != null)
				{
					ts.SelectNewAreana(msg.intVal, msg.charVal);
				}
				break;
			case RPCType.RPC_LevelLoaded:
				if (ts != null)
				{
					if ((TeamSide)msg.charVal == TeamSide.TS_Home)
					{
						ts.bNetworkHomeReady = (msg.intVal == 1);
					}
					else
					{
						ts.bNetworkVisitorReady = (msg.intVal == 1);
					}
				}
				break;
			case RPCType.RPC_Pause:
				ErrorBoxManager.PauseGame(msg.intVal == 1);
				break;
			case RPCType.RPC_Ping:
				lastHeardTime = Time.realtimeSinceStartup;
				break;
			case RPCType.RPC_PlayerHalftimeReady:
				if (gui != null && gui.halfTimeReport != null)
				{
					gui.halfTimeReport.PlayerHalftimeReady((TeamSide)msg.charVal);
				}
				break;
			case RPCType.RPC_Rechallenge:
				if (gui != null && gui.halfTimeReport != null)
				{
					gui.halfTimeReport.Rechallenge();
				}
				break;
			// rebuff, block and steal are made on one machine: the other one plays them out here
			case RPCType.RPC_Rebuff:
				csc = GetController(msg.intVal);
				if (csc != null && csc.IsMine())
				{
					csc.ChangeStateIgnoreSameState(CharacterState.DF_Rebuff);
				}
				break;
			case RPCType.RPC_Block:
				csc = GetController(msg.intVal);
				BasketballScript ball = BasketballScript.GetBasketballScript();
				if (csc != null && !csc.IsMine() && ball != null)
				{
					csc.DetachBall();
					ball.DisablePath();
					ball.SetPasser(null);
					ball.SetShooter(null);
					ball.rigidbody.velocity = msg.vectorVal;
					ball.transform.position = msg.vectorVal2;
					ball.rigidbody.position = msg.vectorVal2;
					tm.stats[(int)tm.GetTeam(csc.gameObject)].AddBlock(csc.gameObject);
					CharacterEventScript blockEvents = csc.GetComponent<CharacterEventScript>();
					if (blockEvents != null)
					{
						blockEvents.PlayBlockBasketball();
					}
				}
				break;
			case RPCType.RPC_Steal:
				csc = GetController(msg.intVal);
				if (csc != null && !csc.IsMine())
				{
					tm.stats[(int)tm.GetTeam(csc.gameObject)].AddSteal(csc.gameObject);
					CharacterEventScript stealEvents = csc.GetComponent<CharacterEventScript>();
					if (stealEvents != null)
					{
						stealEvents.PlayTurnover();
					}
				}
				break;
		}
	}

	#endregion
}

// J13 play against another player: the SmartFox server stand-in on a free loopback port, the game as one user and
// a second user on the raw client library; then the rules online play rests on.
using System;
using System.Collections.Generic;
using System.Threading;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using Xunit;
using State = TeamSelection.TeamSelectionState;

public class OnlineTests : IDisposable
{
	readonly SmartFoxServer server = new SmartFoxServer { Verbose = false };
	readonly int port;
	readonly List<Client> users = new List<Client>();

	static TeamSelection TS { get { return TeamSelection.TheTeamSelection; } }

	// Another user: logs in as a guest and keeps what the server relays to it, by command.
	class Client
	{
		public readonly SmartFox Sfs = new SmartFox();
		public readonly List<KeyValuePair<string, ISFSObject>> Heard = new List<KeyValuePair<string, ISFSObject>>();

		public Client(int port)
		{
			Sfs.AddEventListener(SFSEvent.CONNECTION, e => Sfs.Send(new LoginRequest("", "", "Basketball")));
			Sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, e => Heard.Add(new KeyValuePair<string, ISFSObject>((string)e.Params["cmd"], (ISFSObject)e.Params["params"])));
			Sfs.Connect("127.0.0.1", port);
		}

		public ISFSObject Rpc(RPCType type) { return Heard.FindLast(h => h.Key == "rpc" && h.Value.GetInt("RPCType") == (int)type).Value; }

		public T Last<T>(string cmd) where T : BaseASBMessage
		{
			ISFSObject p = Heard.FindLast(h => h.Key == cmd).Value;
			return p == null ? null : (T)ASBMessageHandler.DeserializeObject(p.GetUtfString("Data"));
		}

		public void SendRpc(RPCType type, TeamSide side, int intVal, float floatVal = 0)
		{
			SFSObject p = new SFSObject();
			p.PutInt("RPCType", (int)type);
			p.PutByte("charVal", (byte)side);
			p.PutInt("intVal", intVal);
			p.PutFloat("floatVal", floatVal);
			p.PutFloatArray("vectorVal", new float[3]);
			p.PutFloatArray("vectorVal2", new float[3]);
			Sfs.Send(new ExtensionRequest("rpc", p));
		}

		public void Send(string cmd, BaseASBMessage msg)
		{
			SFSObject p = new SFSObject();
			p.PutUtfString("Data", ASBMessageHandler.SerializeObject(msg));
			Sfs.Send(new ExtensionRequest(cmd, p));
		}
	}

	public OnlineTests() { port = server.Start(0); }

	// leave the one interface of the process disconnected, its lost-connection event handled
	public void Dispose()
	{
		NetworkManager.Manager.Disconnect();
		Game.Run();
		NetworkManager.Reset();
		server.Stop();
	}

	Client NewUser()
	{
		Client u = new Client(port);
		users.Add(u);
		Assert.True(Until(() => u.Sfs.MySelf != null));
		return u;
	}

	// frames run much faster than the sockets: run them until the network has answered
	bool Until(Func<bool> done, int frames = 1500)
	{
		return Game.Until(done, frames, () => { Game.Run(); foreach (Client u in users) u.Sfs.ProcessEvents(); Thread.Sleep(1); });
	}

	// the front end with the game's interface on this test's server, then vs player
	void PickVersusPlayer()
	{
		Game.Load("FrontEnd");
		Game.Run();
		NetworkManager.Manager.Interface.lastServerPort = port;
		Game.Run(229);
		Game.ClickObject("VsPlayer");
	}

	[Fact]
	public void J13_FirstPlayerIsHomeAndTheVisitorFollowsItThroughSelectionAndMatch()
	{
		PickVersusPlayer();
		Assert.True(Until(() => NetworkManager.UserCount() == 1));
		string room = NetworkManager.Manager.Interface.GetCurrentRoom();
		Assert.Equal(NetworkManager.MakeStringID(NetworkManager.GetMyIPAddress()).ToString(), room);
		Assert.Equal(TeamSide.TS_Home, NetworkManager.GetMyTeamSide());

		Client visitor = NewUser();
		visitor.Sfs.Send(new JoinRoomRequest(room));
		Assert.True(Until(() => TS.SelectionState == State.VersusTeamSelect));
		Assert.StartsWith("Guest#", NetworkManager.UserName);
		Assert.Equal(visitor.Sfs.MySelf.Name, NetworkManager.GetOpponentUserName());
		Assert.Equal(RotatingTeamRing.PlayerType.RemotePlayer, TS.visitorTeamRing.ThePlayerType);

		// each side sees the other's ring turn and lock
		Game.ClickObject("HomeDown");
		Assert.True(Until(() => visitor.Rpc(RPCType.RPC_TeamSelect) != null));
		Assert.Equal((float)TS.homeTeamRing.TargetTeam, visitor.Rpc(RPCType.RPC_TeamSelect).GetFloat("floatVal"));
		int team = TS.visitorTeamRing.SelectedTeam + 1;
		visitor.SendRpc(RPCType.RPC_TeamSelect, TeamSide.TS_Visitor, 0, team);
		Assert.True(Until(() => TS.visitorTeamRing.SelectedTeam == team));
		Game.Run(10);
		visitor.SendRpc(RPCType.RPC_LockTeamSelect, TeamSide.TS_Visitor, 1, team);
		Assert.True(Until(() => TS.visitorTeamRing.PlayerIsReady));
		Game.ClickObject("HomeCheck");
		Assert.True(Until(() => visitor.Rpc(RPCType.RPC_LockTeamSelect) != null && TS.SelectionState == State.SelectArenaVersus));

		// the Home player's arena goes to the visitor; both level-loaded messages load it
		Game.Run(100);
		Game.ClickObject("RooftopArena");
		Assert.True(Until(() => visitor.Rpc(RPCType.RPC_LevelLoaded) != null));
		Assert.Equal(2, visitor.Rpc(RPCType.RPC_SelectArena).GetInt("intVal"));
		Assert.Equal((byte)'1', visitor.Rpc(RPCType.RPC_SelectArena).GetByte("charVal"));
		visitor.SendRpc(RPCType.RPC_LevelLoaded, TeamSide.TS_Visitor, 1);
		Assert.True(Until(() => Application.loadedLevelName == "rooftop"));
		Assert.Equal((NBATeams)team, FrontEndScript.TheFrontEnd.visitorTeam);

		// the match: the visitor hears the Home players and clocks, and its acks give the packet time
		Assert.True(Until(() => TeamManager.GetTeamManager() != null && TeamManager.GetTeamManager().IAmReady));
		visitor.SendRpc(RPCType.RPC_PlayerReady, TeamSide.TS_Visitor, (int)TeamSide.TS_Visitor);
		// the loose ball goes to the visitor at its own rate, collisions or not
		Assert.Null(GameObject.Find("BasketballPrefab").transform.parent);
		int balls = visitor.Heard.FindAll(h => h.Key == "basketball").Count;
		Until(() => false, 50);
		Assert.InRange(visitor.Heard.FindAll(h => h.Key == "basketball").Count - balls, 10, 20);
		Func<HeartBeatMessage> hb = () => visitor.Last<HeartBeatMessage>("heartbeat");
		Assert.True(Until(() => hb().m_clock < 299 && Math.Abs(hb().m_clock - MainGUI.TheGUI.m_timeLeft) < 0.05f
			&& Math.Abs(hb().m_shotClock - MainGUI.TheGUI.m_shotClockTimeLeft) < 0.05f));
		Assert.Equal((int)TeamSide.TS_Home, hb().m_playerId);
		Assert.InRange(visitor.Last<PlayerUpdateMessage>("player").controlId, 0, 1);
		visitor.Send("heartbeat", new HeartBeatMessage((int)TeamSide.TS_Visitor, 1, hb().m_sequenceNumber));
		Assert.True(Until(() => NetworkManager.PacketTime > 0));

		// a rematch takes both back to the team selection in the same room
		visitor.SendRpc(RPCType.RPC_Rechallenge, TeamSide.TS_Visitor, 0);
		Assert.True(Until(() => Application.loadedLevel == 0 && TS && TS.SelectionState == State.VersusTeamSelect));
		Assert.Equal(room, NetworkManager.Manager.Interface.GetCurrentRoom());

		visitor.Sfs.Disconnect();
		Assert.True(Until(() => Game.Drew("Opponent has stopped responding")));
		Assert.Empty(Engine.Exceptions);
	}

	// another user's open room, joined by the game's vs player
	Client JoinOpenRoom()
	{
		Client home = NewUser();
		home.Sfs.Send(new CreateRoomRequest(new RoomSettings("elsewhere") { GroupId = "game", IsGame = true, MaxUsers = 2 }, true, null));
		Assert.True(Until(() => home.Sfs.LastJoinedRoom != null));
		PickVersusPlayer();
		Assert.True(Until(() => TS.SelectionState == State.VersusTeamSelect));
		return home;
	}

	[Fact]
	public void AnOpenRoomIsJoinedAsVisitorOnlyItsUserHearsItHomeSetsClocksAndScoreAndItsLossIsFatal()
	{
		Client bystander = NewUser(), home = JoinOpenRoom();
		Assert.Equal("elsewhere", NetworkManager.Manager.Interface.GetCurrentRoom());
		Assert.Equal(TeamSide.TS_Visitor, NetworkManager.GetMyTeamSide());
		Assert.Equal(RotatingTeamRing.PlayerType.LocalPlayer, TS.visitorTeamRing.ThePlayerType);

		bystander.Sfs.Send(new CreateRoomRequest(new RoomSettings("another") { MaxUsers = 2 }, true, null));
		Game.ClickObject("VisitorDown");
		Assert.True(Until(() => home.Rpc(RPCType.RPC_TeamSelect) != null));
		Assert.Equal((byte)TeamSide.TS_Visitor, home.Rpc(RPCType.RPC_TeamSelect).GetByte("charVal"));
		Until(() => false, 20);
		Assert.Empty(bystander.Heard);

		// in the arena (the connection outlives the engine reset as it outlives a level load) the visitor takes
		// the clocks from the Home heartbeat, times the round trip of its own and takes the Home score
		home.Heard.Clear();
		Game.Load("rooftop");
		Assert.True(Until(() => home.Last<HeartBeatMessage>("heartbeat") != null));
		HeartBeatMessage hb = new HeartBeatMessage((int)TeamSide.TS_Home, 1, home.Last<HeartBeatMessage>("heartbeat").m_sequenceNumber);
		hb.m_clock = 123.5f;
		hb.m_shotClock = 17;
		home.Send("heartbeat", hb);
		Assert.True(Until(() => NetworkManager.PacketTime > 0));
		Assert.Equal(123.5f, MainGUI.TheGUI.m_timeLeft);
		Assert.Equal(17f, MainGUI.TheGUI.m_shotClockTimeLeft);
		ScoreUpdateMessage score = new ScoreUpdateMessage { lastShooterControllerId = 0, points = 3 };
		score.playerStats[0].Score = 3;
		home.Send("score", score);
		Assert.True(Until(() => TeamManager.GetTeamManager().HomeStats.Score == 3));

		home.Sfs.Disconnect();
		Assert.True(Until(() => Game.Drew("Opponent has stopped responding")));
	}

	// the other machine's shot: its ball leaves the Home carrier's hands on the path, then bounces on the floor
	[Fact]
	public void TheBallOfTheOpponentsShotCollidesAfterItsPath()
	{
		Client home = JoinOpenRoom();
		Game.Load("rooftop");
		Assert.True(Until(() => TeamManager.GetTeamManager() != null && TeamManager.GetTeamManager().IAmReady));
		home.SendRpc(RPCType.RPC_PlayerReady, TeamSide.TS_Home, (int)TeamSide.TS_Home);
		Assert.True(Until(() => TeamManager.GetTeamManager().Ready));
		home.Send("state", new PreparedStateChangeMessage { controllerId = 0, mState = CharacterState.BC_Idle, m_animation = "dribbleidle" });
		home.SendRpc(RPCType.RPC_AttachBall, (TeamSide)CharacterState.BC_Idle, 0);
		GameObject ball = GameObject.Find("BasketballPrefab");
		Assert.True(Until(() => ball.transform.parent != null));
		BasketballMessage shot = new BasketballMessage { followPath = true, position = ball.transform.position, pathVel = new Vector3(0, 5, 4), pathTimeT = 1, lastPasser = -1 };
		home.Send("basketball", shot);
		Assert.True(Until(() => BasketballScript.GetBasketballScript().IsOnPath()));
		Until(() => false, 400);
		Assert.Null(ball.transform.parent);
		Assert.InRange(ball.transform.position.y, 0, 1);
	}

	// a full server: the game leaves it for the next one on the list and logs in there
	[Fact]
	public void AFullServerHandsTheGameOnToTheNext()
	{
		SmartfoxNetworkInterface.USER_CAPACITY = 1;
		try
		{
			PickVersusPlayer();
			Assert.True(Until(() => SmartFoxConnection.Connection != null && SmartFoxConnection.Connection.IsConnected));
			Assert.True(Until(() => !SmartFoxConnection.Connection.IsConnected));
			SmartfoxNetworkInterface.USER_CAPACITY = 250;
			Assert.True(Until(() => NetworkManager.UserCount() == 1));
		}
		finally { SmartfoxNetworkInterface.USER_CAPACITY = 250; }
	}

	// a join the server refuses does not stop the next: the auto-join room is joined once it is there
	[Fact]
	public void AnAutoJoinRoomRefusedAtFirstIsJoinedOnceItIsMade()
	{
		PickVersusPlayer();
		Assert.True(Until(() => NetworkManager.UserCount() == 1));
		NetworkManager.Manager.AutoJoinRoom = "rematch";
		Until(() => false, 20);
		Client other = NewUser();
		other.Sfs.Send(new CreateRoomRequest(new RoomSettings("rematch") { GroupId = "game", IsGame = true, MaxUsers = 2 }, true, null));
		Assert.True(Until(() => NetworkManager.UserCount() == 2));
		Assert.Equal("rematch", NetworkManager.Manager.Interface.GetCurrentRoom());
	}

	[Fact]
	public void LosingTheServerShowsConnectionLost()
	{
		PickVersusPlayer();
		Assert.True(Until(() => NetworkManager.UserCount() == 1));
		server.Stop();
		Assert.True(Until(() => Game.Drew("Connection Lost")));
		Assert.False(NetworkManager.Connected);
	}
}

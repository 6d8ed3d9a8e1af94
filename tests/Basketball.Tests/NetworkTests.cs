// J21 and the NetworkManager rules that every job rests on.
using UnityEngine;
using Xunit;

public class NetworkTests
{
	static TeamManager Arena()
	{
		NetworkManager.Reset();
		Game.Load("ArenaBeach");
		Game.Run(3);
		return TeamManager.GetTeamManager();
	}

	[Fact]
	public void J21_EveryMessageTypeSurvivesSerialisation()
	{
		Assert.NotNull(Arena());
		Assert.True(ASBMessageHandler.DoUnitTest());
		Assert.True(PreparedStateChangeMessage.UnitTest());
	}

	// offline this machine is Home against the Computer, and what it sends is applied here: an RPC, a score update
	// (the points go to the shooter's team)
	[Fact]
	public void OfflineThisMachineIsHomeAndWhatItSendsIsAppliedHere()
	{
		TeamManager tm = Arena();
		Assert.False(NetworkManager.Connected);
		Assert.Equal(TeamSide.TS_Home, NetworkManager.GetMyTeamSide());
		Assert.Equal("Computer", NetworkManager.GetOpponentUserName());
		NetworkManager.SendRPC(RPCType.RPC_StopClock, ' ', 0);
		Assert.False(MainGUI.ClockActive);
		NetworkManager.SendRPC(RPCType.RPC_StartClock, ' ', 0);
		Assert.True(MainGUI.ClockActive);
		NetworkManager.SendScoreUpdate(2, 3);
		Assert.Equal(0, tm.HomeStats.Score);
		Assert.Equal(3, tm.VisitorStats.Score);
		Assert.Equal(1, tm.VisitorStats.GetPlayerStats(0).ThreePoints);
	}

	[Fact]
	public void FatalShowsOneErrorBoxAndStopsTimeUntilReset()
	{
		NetworkManager.Reset();
		Game.Load("FrontEnd");
		Game.Run(3);
		NetworkManager.Fatal("Connection Lost");
		NetworkManager.Fatal("Opponent has stopped responding");
		Game.Run(2);
		Assert.True(NetworkManager.Error);
		Assert.True(Game.Drew("Connection Lost"));
		Assert.Equal(0f, Time.timeScale);
		NetworkManager.Reset();
		Assert.False(NetworkManager.Error);
	}

	// AIControl picks court spots with it as a list index: the top is never drawn, the last index is
	[Fact]
	public void MyRandomIntRangeExcludesItsTop()
	{
		bool sawTop = false, sawLast = false;
		for (int i = 0; i < 200; i++) { int r = MyRandom.Range(0, 3); sawTop |= r == 3; sawLast |= r == 2; }
		Assert.False(sawTop);
		Assert.True(sawLast);
	}
}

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

	[Fact]
	public void OfflineThisMachineIsHomeAgainstTheComputer()
	{
		Arena();
		Assert.False(NetworkManager.Connected);
		Assert.Equal(TeamSide.TS_Home, NetworkManager.GetMyTeamSide());
		Assert.Equal("Computer", NetworkManager.GetOpponentUserName());
	}

	[Fact]
	public void AnRpcIsAppliedLocally()
	{
		Arena();
		NetworkManager.SendRPC(RPCType.RPC_StopClock, ' ', 0);
		Assert.False(MainGUI.ClockActive);
		NetworkManager.SendRPC(RPCType.RPC_StartClock, ' ', 0);
		Assert.True(MainGUI.ClockActive);
	}

	[Fact]
	public void AScoreUpdateAddsThePointsToTheShootersTeam()
	{
		TeamManager tm = Arena();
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

	[Fact]
	public void MyRandomIntRangeNeverReachesItsTop()
	{
		bool sawTop = false, sawBottom = false, sawOne = false;
		for (int i = 0; i < 200; i++)
		{
			int r = MyRandom.Range(0, 2);
			sawTop |= r == 2; sawBottom |= r == 0; sawOne |= r == 1;
		}
		Assert.False(sawTop);
		Assert.True(sawBottom && sawOne);
	}
}

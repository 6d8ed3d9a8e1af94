// The front end (level 0): start, game type, team rings, arena choice, menu controls.
using UnityEngine;
using Xunit;
using State = TeamSelection.TeamSelectionState;

public class FrontEndTests
{
	static TeamSelection TS { get { return TeamSelection.TheTeamSelection; } }

	static void ToGameType() { Game.Load("FrontEnd"); Game.Run(230); }

	static void ToComputerTeamSelect()
	{
		ToGameType();
		Game.ClickObject("VsComputer");
		Game.Run(200);
	}

	static void ToArenaSelect()
	{
		ToComputerTeamSelect();
		Game.ClickObject("HomeCheck");
		Game.Run(60);
	}

	static void WaitForLevel() { Game.Until(() => Application.loadedLevel != 0, 150); }

	static string Texture(GameObject go) { return go.renderer.material.mainTexture.name; }

	[Fact]
	public void J1_StartMakesTheManagerHidesTheBlockerAndDolliesToTheGameType()
	{
		ToGameType();
		GameObject nm = GameObject.Find("NetworkManager");
		Assert.Same(nm, NetworkManager.Manager.gameObject);
		Assert.Same(FrontEndScript.TheFrontEnd, nm.GetComponent<FrontEndScript>());
		Assert.NotNull(nm.GetComponent<ErrorBoxManager>());
		Assert.False(FrontEndScript.TheFrontEnd.theBlocker.active);
		Assert.True(GameObject.Find("MenuMusic").audio.isPlaying);
		Assert.Equal(State.GameType, TS.SelectionState);
		Assert.Equal(-255f, Camera.main.transform.position.z, 1);
	}

	[Fact]
	public void J2_VersusComputerLetsTheComputerRingPickAndLock()
	{
		ToComputerTeamSelect();
		RotatingTeamRing cpu = TS.visitorTeamRing;
		Assert.Equal(State.ComputerTeamSelect, TS.SelectionState);
		Assert.Equal(RotatingTeamRing.PlayerType.ComputerPlayer, cpu.ThePlayerType);
		Assert.Equal(cpu.TargetTeam, cpu.SelectedTeam);
		Assert.True(cpu.PlayerIsReady);
		Assert.Equal("checkOn", Texture(cpu.checkBoxSprite.gameObject));
	}

	[Fact]
	public void J3_HomeRingTurnsShowsTheTeamAndLocksIntoArenaSelect()
	{
		ToComputerTeamSelect();
		RotatingTeamRing home = TS.homeTeamRing;
		Vector3 middle = home.logoSlots[3].transform.position;
		Game.ClickObject("HomeDown");
		Game.Run();
		Assert.Equal(4, home.SelectedTeam);
		Assert.NotNull(home.logoSlots[3].GetComponent<iTween>());
		Game.Run(10);
		Assert.Equal(middle, home.logoSlots.Find(l => l.TextureIndex == home.SelectedTeam).transform.position);
		Assert.Equal("name_ClevelandCavaliers", Texture(home.statDisplay.teamNameObject));
		Game.ClickObject("HomeUp");
		Game.Run(10);
		Assert.Equal(3, home.SelectedTeam);
		Game.ClickObject("HomeCheck");
		Assert.True(home.PlayerIsReady);
		Assert.Equal(State.SelectArenaComputer, TS.SelectionState);
		Assert.True(GameObject.Find("ArenaText").active);
	}

	[Fact]
	public void J4_PickingAnArenaMovesTheSelectorAndLoadsItWithTheTeams()
	{
		ToArenaSelect();
		GameObject rooftop = GameObject.Find("RooftopArena");
		Engine.PointAt(rooftop);
		Game.Run();
		Assert.Equal(rooftop.transform.position, GameObject.Find("ArenaSelector").transform.position);
		int home = TS.homeTeamRing.SelectedTeam, visitor = TS.visitorTeamRing.SelectedTeam;
		Game.ClickObject("RooftopArena");
		Assert.True(Game.Drew("loadingbg"));
		WaitForLevel();
		Assert.Equal("rooftop", Application.loadedLevelName);
		Assert.Equal((NBATeams)home, FrontEndScript.TheFrontEnd.homeTeam);
		Assert.Equal((NBATeams)visitor, FrontEndScript.TheFrontEnd.visitorTeam);
		Assert.True(NetworkManager.Manager);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J14_FullscreenQuitDialogAndStopLocating()
	{
		ToGameType();
		Engine.MousePosition(998, 26);
		Game.Press();
		Assert.True(Screen.fullScreen);
		Game.Press();
		Assert.False(Screen.fullScreen);
		Engine.MousePosition(26, 26);
		Game.Press();
		Assert.True(Game.Drew("areyousureyouwishtoquit"));
		Assert.True(FrontEndScript.TheFrontEnd.theBlocker.active);
		Engine.Click("no");
		Game.Run(2);
		Assert.False(Game.Drew("areyousureyouwishtoquit"));
		Game.ClickObject("VsComputer");
		Game.Run(60);
		Engine.PointAt(null);
		Engine.MousePosition(20, 755);
		Game.Press();
		Assert.Equal(State.Initialize, TS.SelectionState);
		Assert.Equal(445f, Camera.main.transform.position.z, 1);
	}

	[Fact]
	public void J14_QuitInAMatchAsksAndPausesUntilNo()
	{
		ToArenaSelect();
		Game.ClickObject("StadiumArena");
		WaitForLevel();
		Game.Run(20);
		Engine.MousePosition(26, 26);
		Game.Press();
		Assert.True(ErrorBoxManager.pauseGame);
		Game.Run(2);
		Assert.True(Game.Drew("areyousureyouwishtoquit"));
		Assert.Equal(0f, Time.timeScale);
		Engine.Click("no");
		Game.Run(2);
		Assert.False(ErrorBoxManager.pauseGame);
	}

	[Fact]
	public void RingWrapsPastTheFirstTeam()
	{
		ToComputerTeamSelect();
		RotatingTeamRing home = TS.homeTeamRing;
		for (int i = 0; i < 4; i++) { Game.ClickObject("HomeUp"); Game.Run(10); }
		Assert.Equal(29, home.SelectedTeam);
		Assert.Equal("name_WashingtonWizards", Texture(home.statDisplay.teamNameObject));
		Assert.Equal(home.logoSlots.Find(l => l.TextureIndex == home.SelectedTeam).transform.position, home.transform.TransformPoint(new Vector3(-15, 0, 0)));
	}
}

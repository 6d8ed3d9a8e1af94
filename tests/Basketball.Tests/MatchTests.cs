// The match against the computer (J5-J12) in the arena levels, and the rules it rests on.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MatchTests
{
	static TeamManager TM { get { return TeamManager.GetTeamManager(); } }
	static MainGUI Gui { get { return MainGUI.TheGUI; } }
	static BasketballScript Ball { get { return BasketballScript.GetBasketballScript(); } }
	static CharacterStateController Csc(GameObject go) { return go.GetComponent<CharacterStateController>(); }
	static CharacterStateController Human { get { return Csc(TM.character_1_1); } }
	static Vector3 Rim { get { return GameObject.Find("/backboard_right/rim03").transform.position; } }

	static void Load(string level, float periodTime = 300)
	{
		NetworkManager.Reset();
		Game.Load(level);
		MainGUI gui = GameObject.Find("UIObject").GetComponent<MainGUI>();
		gui.periodTime = periodTime;
	}

	static void Until(Func<bool> done, int frames = 3000)
	{
		for (int i = 0; i < frames && !done(); i++) Game.Run();
		Assert.True(done());
	}

	static void Key(string key, int frames)
	{
		Engine.KeyDown(key); Game.Run(frames);
		Engine.KeyUp(key); Game.Run();
	}

	// what the game prints (sounds, external calls, logs) while it runs
	static string Printed(Action run)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { run(); } finally { Console.SetOut(console); }
		return output.ToString();
	}

	static void HumanHasBall()
	{
		Load("stadium");
		Until(() => TM && TM.character_1_1 && Human.HasBall && TM.GetGameState() == EGameState.GS_BallInPlay);
		Game.Run(20);
	}

	// the human's player at a distance from the home goal, starting a shot
	static void StartShot(float distance)
	{
		HumanHasBall();
		Human.transform.position = new Vector3(Rim.x + distance, 0, 0);
		Engine.KeyDown("space"); Game.Run(3);
		Assert.Equal(CharacterState.BC_Shoot, Human.CurrentState);
	}

	// the ball leaves the shooter's hands and drops through the rim
	static string DropThroughRim()
	{
		Human.DetachBall();
		Ball.mMakeShot = true;
		Ball.transform.position = Rim + new Vector3(0, 1, 0);
		return Printed(() => { Engine.KeyUp("space"); Game.Run(60); });
	}

	[Fact]
	public void J5_TheMatchSpawnsTheTeamsRunsTheIntroAndTipsOff()
	{
		Load("stadium");
		Until(() => TM && TM.Ready);
		Assert.IsType<PlayerControl>(Human.Control);
		Assert.IsType<AIControl>(Csc(TM.character_2_2).Control);
		Assert.Equal(BootStrap.TheBootstrap.GetPlayer(3).id, TM.GetCharacterData("character2_2").id);
		Assert.Equal(MainGUI.GUIState.GS_Normal, Gui.State);
		Game.Run();
		Assert.Equal(CameraScript.CameraMode.Intro, Camera.main.GetComponent<CameraScript>().CurrentMode);
		Until(() => TM.IntroDone);
		Until(() => TM.GetGameState() == EGameState.GS_BallInPlay);
		Until(() => TM.GetBallCarrier() != null);
		Assert.True(Gui.m_timeLeft < 300);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J6_KeysMoveFakeSpinAndShoot()
	{
		HumanHasBall();
		float x = Human.transform.position.x;
		Engine.KeyDown("right"); Game.Run(30);
		Assert.Equal(CharacterState.BC_Dribble, Human.CurrentState);
		Assert.True(Human.transform.position.x < x - 1);
		Key("r", 1);
		Assert.Equal(CharacterState.BC_Spin, Human.CurrentState);
		Engine.KeyUp("right"); Game.Run(40);
		Key("f", 1);
		Assert.Equal(CharacterState.BC_PumpFake, Human.CurrentState);
		Game.Run(40);
		Engine.KeyDown("space"); Game.Run(10);
		Assert.Equal(CharacterState.BC_Shoot, Human.CurrentState);
		Engine.KeyUp("space"); Game.Run(20);
		Assert.False(Human.HasBall);
		Assert.Same(TM.character_1_1, Ball.GetShooter());
		Assert.Equal(1, TM.HomeStats.GetPlayerStats(0).Attempts);
	}

	[Fact]
	public void J7_ABasketThroughTheRimScoresWithSoundAndFireworks()
	{
		StartShot(5);
		string printed = DropThroughRim();
		Assert.Equal(2, TM.HomeStats.Score);
		Assert.Contains("sound: score2pt", printed);
		Assert.Contains("sound: swish", printed);
		Assert.NotNull(GameObject.Find("DoFirework"));
		Assert.Same(TM.character_1_1, TM.mLastPossessionBy);
	}

	[Fact]
	public void J8_ClocksRunDownThroughThePeriods()
	{
		Load("stadium", 3);
		Until(() => Gui && Gui.m_timeLeft < 3);
		float clock = Gui.m_timeLeft, shot = Gui.m_shotClockTimeLeft;
		Game.Run(10);
		Assert.True(Gui.m_timeLeft < clock && Gui.m_shotClockTimeLeft < shot);
		string printed = Printed(() => Until(() => Gui.currentPeriod == 1));
		Assert.Contains("sound: end_of_period", printed);
		Until(() => Gui.currentPeriod == 2);
		Until(() => Gui.currentPeriod == 4, 6000);
	}

	[Fact]
	public void J9_HalftimeContinuesThenGameOverWithResultsAndRematch()
	{
		Load("stadium", 2);
		Until(() => Gui && Gui.State == MainGUI.GUIState.GS_HalfTimeReport);
		Game.Run();
		Assert.True(Game.Drew("HALFTIME"));
		Engine.Click("Continue"); Game.Run();
		Assert.Equal(MainGUI.GUIState.GS_Normal, Gui.State);
		Until(() => TM.GetGameState() == EGameState.GS_BallInPlay);
		Until(() => TM.GetGameState() == EGameState.GS_EndOfGame, 6000);
		Game.Run();
		Assert.True(Game.Drew("FINAL SCORE"));
		bool homeWins = TM.HomeStats.Score >= TM.VisitorStats.Score;
		Assert.Equal(homeWins ? CharacterState.GS_PostGameWin : CharacterState.GS_PostGameLose, Human.CurrentState);
		Engine.Click("Done");
		Assert.Contains("external: closeAndReturn(<GameResults>", Printed(() => Game.Run()));
		Engine.Click("Rematch");
		Game.Run(2);
		Assert.Equal("FrontEnd", Application.loadedLevelName);
	}

	[Fact]
	public void J10_TheHudAndTheArenaSounds()
	{
		string printed = Printed(() => { Load("ArenaBeach"); Until(() => TM && TM.character_1_1 && Human.HasBall); });
		Assert.Contains("sound: ocean", printed);
		Assert.Contains("sound: game_music", printed);
		Game.Run();
		foreach (string drawn in new[] { "ui_bar", "Hawks", "colon", "period_on", "period_off", "home_possession", "offense_help" })
			Assert.True(Game.Drew(drawn), drawn);
		Until(() => Game.Drew("shot_clock_background"), 600);
		Engine.KeyDown("space"); Game.Run(5);
		Assert.True(Game.Drew("percent"));
	}

	[Fact]
	public void J11_IntroFlyOverFollowCameraAndHalftimeCamera()
	{
		Load("stadium", 2);
		Until(() => TM && TM.Ready);
		Game.Run(2);
		CameraScript cam = Camera.main.GetComponent<CameraScript>();
		Vector3 start = cam.transform.position;
		Game.Run(50);
		Assert.Equal(CameraScript.CameraMode.Intro, cam.CurrentMode);
		Assert.NotEqual(start, cam.transform.position);
		Until(() => cam.CurrentMode == CameraScript.CameraMode.Normal);
		Until(() => Ball.GetShooter() != null || TM.GetBallCarrier() != null);
		cam.SetCameraMode(CameraScript.CameraMode.Dunk, 1);
		Assert.Equal(CameraScript.CameraMode.Dunk, cam.CurrentMode);
		Until(() => cam.CurrentMode == CameraScript.CameraMode.Normal, 300);
		Until(() => Gui.State == MainGUI.GUIState.GS_HalfTimeReport);
		Game.Run();
		Assert.Equal("CameraHalftime", Camera.main.name);
		Vector3 halftime = Camera.main.transform.position;
		Game.Run(20);
		Assert.NotEqual(halftime, Camera.main.transform.position);
	}

	[Fact]
	public void J12_TickersCrowdShadowsAndIndicators()
	{
		Load("stadium");
		Until(() => TM && TM.GetGameState() == EGameState.GS_BallInPlay);
		Vector2 lcd = GameObject.Find("LCD").GetComponentInChildren<MeshFilter>().mesh.uv[0];
		Vector2 crowd = GameObject.Find("crowd_0").GetComponentInChildren<MeshFilter>().mesh.uv[0];
		Game.Run(100);
		Assert.True(GameObject.Find("LCD").GetComponentInChildren<MeshFilter>().mesh.uv[0].x > lcd.x);
		Assert.NotEqual(crowd, GameObject.Find("crowd_0").GetComponentInChildren<MeshFilter>().mesh.uv[0]);
		Assert.Null(GameObject.Find("blob_shadow_1_1"));

		Load("rooftop");
		Until(() => TM && TM.GetGameState() == EGameState.GS_BallInPlay);
		Game.Run(100);
		foreach (GameObject player in new[] { TM.character_1_1, TM.character_1_2, TM.character_2_1, TM.character_2_2 })
		{
			string id = player.name.Substring(9);
			Vector3 p = player.transform.position;
			Assert.Equal(new Vector2(p.x, p.z), new Vector2(GameObject.Find("blob_shadow_" + id).transform.position.x, GameObject.Find("blob_shadow_" + id).transform.position.z));
			Assert.Equal(new Vector3(p.x, 0.09f, p.z), GameObject.Find("3DMarker_" + id).transform.position);
			GameObject name = GameObject.Find("PlayerName_" + id);
			Vector3 view = Camera.main.WorldToViewportPoint(new Vector3(p.x, 0.09f, p.z));
			bool onScreen = view.x >= 0 && view.x <= 1 && view.y >= 0 && view.y <= 1 && view.z > 0;
			Assert.True(onScreen ? name.GetComponent<GUITexture>().color.a < 1 : name.GetComponent<GUITexture>().color.a > 0, id);
		}
	}

	// rules

	[Theory]
	[InlineData(9.5f, 3)]
	[InlineData(5f, 2)]
	public void AShotFromBeyondEightMetresCountsThree(float distance, int points)
	{
		StartShot(distance);
		DropThroughRim();
		Assert.Equal(points, TM.HomeStats.Score);
		Assert.Equal(points == 3 ? 1 : 0, TM.HomeStats.GetPlayerStats(0).ThreePoints);
	}

	[Fact]
	public void TouchingAFallingShotIsGoaltendingAndCountsForTheShooter()
	{
		HumanHasBall();
		TM.SetOffense(TeamSide.TS_Visitor);
		Human.DetachBall();
		Ball.SetShooter(TM.character_2_1);
		Ball.SetPotentialScore(2);
		Ball.transform.position = Human.transform.position + new Vector3(0, 2.5f, 0);
		string printed = Printed(() => { Key("space", 1); Game.Run(30); });
		Assert.Equal(2, TM.VisitorStats.Score);
		Assert.Contains("sound: goaltending", printed);
	}

	[Fact]
	public void HoldingTheBallPastTheShotClockIsAViolation()
	{
		HumanHasBall();
		string printed = Printed(() => Until(() => TM.GetGameState() == EGameState.GS_PostPlay, 700));
		Assert.Contains("sound: shotclock_violation", printed);
		Assert.False(Human.HasBall);
		Assert.Equal(TeamSide.TS_Visitor, TM.GetOffense());
		float clock = Gui.m_timeLeft;
		Game.Run(10);
		Assert.Equal(clock, Gui.m_timeLeft);
	}

	[Fact]
	public void APassGoesToTheTeammateAndTheHumanTakesHimOver()
	{
		HumanHasBall();
		Key("e", 1);
		Until(() => Csc(TM.character_1_2).HasBall, 200);
		Game.Run();
		Assert.Equal(1, TM.HomeStats.GetPlayerStats(0).Passes);
		Assert.IsType<PlayerControl>(Csc(TM.character_1_2).Control);
		Assert.IsType<AIControl>(Human.Control);
	}

	[Fact]
	public void OnDefenseKeysStealBlockAndSwap()
	{
		HumanHasBall();
		TM.SetOffense(TeamSide.TS_Visitor);
		Game.Run(2);
		Human.DetachBall();
		Key("e", 1);
		Assert.Equal(CharacterState.DF_Steal, Human.CurrentState);
		Game.Run(40);
		Key("space", 1);
		Assert.Equal(CharacterState.DF_Block, Human.CurrentState);
		Game.Run(60);
		Key("tab", 1);
		Assert.IsType<PlayerControl>(Csc(TM.character_1_2).Control);
	}
}

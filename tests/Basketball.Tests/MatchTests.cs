// The match against the computer (J5-J12) in the arena levels, and the rules it rests on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
	static TeamManager TM { get { return TeamManager.GetTeamManager(); } }
	static MainGUI Gui { get { return MainGUI.TheGUI; } }
	static BasketballScript Ball { get { return BasketballScript.GetBasketballScript(); } }
	static CharacterStateController Csc(GameObject go) { return go.GetComponent<CharacterStateController>(); }
	// the home player the keys drive (the AI teammate hands it over when he gets the ball)
	static CharacterStateController Human
	{
		get { CharacterStateController a = Csc(TM.character_1_1); return a.Control is PlayerControl ? a : Csc(TM.character_1_2); }
	}
	static PlayerStatistics HumanStats { get { return TM.HomeStats.GetPlayerStats(Human.ControlID()); } }
	static Vector3 Rim { get { return GameObject.Find("/backboard_right/rim03").transform.position; } }

	static void Load(string level, float periodTime = 300)
	{
		NetworkManager.Reset();
		Game.Load(level);
		MainGUI gui = GameObject.Find("UIObject").GetComponent<MainGUI>();
		gui.periodTime = periodTime;
	}

	// runs until done; after a stoppage the human brings the ball in with E, as the player must
	static void Until(Func<bool> done, int frames = 3000)
	{
		int i = 0;
		Assert.True(Game.Until(done, frames, () =>
		{
			bool inbound = i++ % 25 == 0 && TM && TM.Ready && TM.GetGameState() == EGameState.GS_PostPlay && Human.HasBall;
			if (inbound) Engine.KeyDown("e");
			Game.Run();
			if (inbound) Engine.KeyUp("e");
		}));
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
		Until(() => TM && TM.Ready && Human.HasBall && TM.GetGameState() == EGameState.GS_BallInPlay, 6000);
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
		Assert.IsType<PlayerControl>(Csc(TM.character_1_1).Control);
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
		int attempts = HumanStats.Attempts;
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
		Engine.KeyUp("space");
		Until(() => !Human.HasBall, 60);
		Assert.Same(Human.gameObject, Ball.GetShooter());
		Assert.Equal(attempts + 1, HumanStats.Attempts);
	}

	[Fact]
	public void J7_ABasketThroughTheRimScoresWithSoundAndFireworks()
	{
		StartShot(5);
		int home = TM.HomeStats.Score, threes = HumanStats.ThreePoints;
		string printed = DropThroughRim();
		Assert.Equal(home + 2, TM.HomeStats.Score);
		Assert.Equal(threes, HumanStats.ThreePoints);
		Assert.Contains("sound: score2pt", printed);
		Assert.Contains("sound: swish", printed);
		Assert.NotNull(GameObject.Find("DoFirework"));
		Assert.Same(Human.gameObject, TM.mLastPossessionBy);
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
		Assert.Equal(homeWins && TM.HomeStats.Score > TM.VisitorStats.Score ? CharacterState.GS_PostGameLose : CharacterState.GS_PostGameWin, Csc(TM.character_2_1).CurrentState);
		Engine.Click("Done");
		Assert.Contains("external: closeAndReturn(<GameResults>", Printed(() => Game.Run()));
		Engine.Click("Rematch");
		Game.Run(2);
		Assert.Equal("FrontEnd", Application.loadedLevelName);
	}

	[Fact]
	public void J10_TheHudAndTheArenaSounds()
	{
		string printed = Printed(() => { Load("ArenaBeach"); Until(() => TM && TM.Ready && TM.GetBallCarrier() != null); });
		Assert.Contains("sound: ocean", printed);
		Assert.Contains("sound: game_music", printed);
		Game.Run();
		foreach (string drawn in new[] { "ui_bar", "Hawks", "colon", "number_0", "period_on", "period_off" })
			Assert.True(Game.Drew(drawn), drawn);
		Assert.True(Game.Drew("home_possession") || Game.Drew("visitor_possession"));
		Assert.True(Game.Drew("offense_help") || Game.Drew("defense_help"));
		Until(() => Game.Drew("shot_clock_background"));
		Until(() => Game.Drew("percent"));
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
		Func<float> crowd = () => { float sum = 0; foreach (GameObject c in GameObject.FindGameObjectsWithTag("animcrowd")) sum += c.GetComponentInChildren<MeshFilter>().mesh.uv[0].x; return sum; };
		float flips = crowd();
		Game.Run(100);
		Assert.True(GameObject.Find("LCD").GetComponentInChildren<MeshFilter>().mesh.uv[0].x > lcd.x);
		Assert.True(crowd() > flips);
		Assert.Null(GameObject.Find("blob_shadow_1_1"));

		Load("rooftop");
		Until(() => TM && TM.GetGameState() == EGameState.GS_BallInPlay);
		Game.Run(100);
		GameObject[] players = { TM.character_1_1, TM.character_1_2, TM.character_2_1, TM.character_2_2 };
		Func<GameObject, GameObject, float> flat = (a, b) => new Vector2(a.transform.position.x - b.transform.position.x, a.transform.position.z - b.transform.position.z).magnitude;
		Func<GameObject, float> nearest = o => Mathf.Min(Mathf.Min(flat(o, players[0]), flat(o, players[1])), Mathf.Min(flat(o, players[2]), flat(o, players[3])));
		foreach (string id in new[] { "1_1", "1_2", "2_1", "2_2" })
		{
			// a blob shadow under its player; the markers follow whom the control swaps put them on
			Assert.True(flat(GameObject.Find("blob_shadow_" + id), GameObject.Find("character" + id)) < 0.5f);
			Assert.True(nearest(GameObject.Find("3DMarker_" + id)) < 0.5f);
		}
		// a player off the screen: his name arrow fades in at the side of the screen
		Func<GameObject> arrow = () => Array.Find(new[] { "1_1", "1_2", "2_1", "2_2" }.Select(id => GameObject.Find("PlayerName_" + id)).ToArray(), n => n.GetComponent<GUITexture>().color.a > 0);
		Until(() => arrow() != null, 1000);
		Assert.Contains(arrow().transform.position.x, new[] { 0.01f, 0.99f });
	}

	// rules

	[Fact]
	public void AShotFromBeyondEightMetresCountsThree()
	{
		StartShot(9.5f);
		int home = TM.HomeStats.Score, threes = HumanStats.ThreePoints;
		DropThroughRim();
		Assert.Equal(home + 3, TM.HomeStats.Score);
		Assert.Equal(threes + 1, HumanStats.ThreePoints);
	}

	[Fact]
	public void ACappedShotFromBeyondTheFarBaselineEndsOnTheFloor()
	{
		StartShot(41);
		Engine.KeyUp("space");
		Until(() => !Human.HasBall && Ball.IsOnPath(), 60);
		Until(() => !Ball.IsOnPath(), 300);
		Game.Run(50);
		Assert.True(Ball.transform.position.y > 0, "ball at " + Ball.transform.position);
	}

	[Fact]
	public void TouchingAFallingShotIsGoaltendingAndCountsForTheShooter()
	{
		HumanHasBall();
		TM.SetOffense(TeamSide.TS_Visitor);
		Human.DetachBall();
		Ball.SetShooter(TM.character_2_1);
		Ball.SetPotentialScore(2);
		Game.Run(2);
		Ball.transform.position = Human.transform.position + new Vector3(0, 2.5f, 0);
		Ball.rigidbody.velocity = Vector3.zero;
		int score = TM.VisitorStats.Score;
		string printed = Printed(() => { Key("space", 1); Game.Run(30); });
		Assert.Equal(score + 2, TM.VisitorStats.Score);
		Assert.Contains("sound: goaltending", printed);
	}

	[Fact]
	public void HoldingTheBallPastTheShotClockHandsItOverAndTheHumanDefends()
	{
		HumanHasBall();
		string printed = Printed(() => Until(() => TM.GetGameState() == EGameState.GS_PostPlay, 700));
		Assert.Contains("sound: shotclock_violation", printed);
		Assert.Equal(TeamSide.TS_Visitor, TM.GetOffense());
		float clock = Gui.m_timeLeft;
		Game.Run(2);
		Assert.Equal(clock, Gui.m_timeLeft);
		// the AI teammate heads for one defensive spot and keeps to it
		Vector3 heading = Human.TeammateScript.Velocity;
		for (int i = 0; i < 10; i++, Game.Run())
			if (Human.TeammateScript.Velocity != Vector3.zero)
				Assert.True(Vector3.Angle(heading, Human.TeammateScript.Velocity) < 20, "heading " + heading + " then " + Human.TeammateScript.Velocity);
		Assert.Equal(CharacterState.DF_Idle, Human.CurrentState);
		Key("e", 1);
		Assert.Equal(CharacterState.DF_Steal, Human.CurrentState);
		Game.Run(40);
		Key("space", 1);
		Assert.Equal(CharacterState.DF_Block, Human.CurrentState);
		Game.Run(60);
		CharacterStateController mate = Human.TeammateScript;
		Key("tab", 1);
		Assert.IsType<PlayerControl>(mate.Control);
	}

	[Fact]
	public void APassGoesToTheTeammateAndTheHumanTakesHimOver()
	{
		HumanHasBall();
		CharacterStateController passer = Human, mate = Human.TeammateScript;
		int passes = TM.HomeStats.GetPlayerStats(passer.ControlID()).Passes;
		Key("e", 1);
		Until(() => mate.HasBall, 200);
		Game.Run();
		Assert.Equal(passes + 1, TM.HomeStats.GetPlayerStats(passer.ControlID()).Passes);
		Assert.IsType<PlayerControl>(mate.Control);
		Assert.IsType<AIControl>(passer.Control);
	}
}

// Stand-in for the Unity editor's scene file: the "FrontEnd" level (level 0: game type, team and arena selection).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static void BuildFrontEnd()
	{
		List<Texture2D> Textures(string prefix, int n)
		{
			List<Texture2D> list = new List<Texture2D>();
			for (int i = 0; i < n; i++) list.Add(Tex(prefix + (NBATeams)i));
			return list;
		}

		GameObject cam = Obj("Main Camera", new Vector3(512, -384, 445));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();

		// UISounds starts first: TeamSelection.Start plays the menu music through it
		UISounds sounds = new GameObject("UISounds").AddComponent<UISounds>();
		sounds.audioClips.Add(Engine.Sound("MenuMusic", 120));
		sounds.audioClips.Add(Engine.Sound("Whoosh-In2", 1));
		sounds.audioClips.Add(Engine.Sound("ballbounce1", 0.5f));
		sounds.audioClips.Add(Engine.Sound("rollover", 0.3f));
		sounds.audioClips.Add(Engine.Sound("Click2", 0.2f));
		sounds.audioClips.Add(Engine.Sound("push_missed", 0.5f));

		// the prefab StartupObject instantiates; it lives on through the arena levels
		GameObject nm = NetworkManagerObject(Engine.Prefab("NetworkManager"));
		nm.GetComponent<FrontEndScript>().splashScreen = Tex("splash");
		new GameObject("StartupObject").AddComponent<StartupObject>().NetworkManagerObject = nm;

		Obj("Blocker", Vector3.zero, null, true);
		QuadUI quad = new GameObject("QuadUI").AddComponent<QuadUI>();
		quad.cam = cam.GetComponent<Camera>();

		// the game type choice, in front of the camera once it has dollied to z -255
		GameTypeSelection gts = Obj("GameTypeSelection", new Vector3(0, 0, 313)).AddComponent<GameTypeSelection>();
		gts.vsPlayer = Hit("VsPlayer", new Vector3(350, -384, 0), gts.transform).AddComponent<GameTypeSelectionObject>();
		gts.vsComputer = Hit("VsComputer", new Vector3(674, -384, 0), gts.transform).AddComponent<GameTypeSelectionObject>();

		// a team ring: seven logo slots, up/down buttons, the ready check box and the team's stat bars
		List<Texture2D> logos = Textures("logo_", 30), names = Textures("name_", 30);
		RotatingTeamRing Ring(string name, string side, float x)
		{
			RotatingTeamRing ring = Obj(name, new Vector3(x, -380, -411)).AddComponent<RotatingTeamRing>();
			ring.textureList = logos;
			for (int i = 0; i < 7; i++)
			{
				RotatingTeamLogo logo = Obj(side + "Logo" + i, Vector3.zero, ring.transform, true).AddComponent<RotatingTeamLogo>();
				logo.renderer.sharedMaterials = new[] { new Material { name = "LogoFrame" }, new Material { name = "Logo" } };
				ring.logoSlots.Add(logo);
			}
			ring.UpButton = Hit(side + "Up", new Vector3(0, 170, -10), ring.transform).AddComponent<Button3D>();
			ring.DownButton = Hit(side + "Down", new Vector3(0, -170, -10), ring.transform).AddComponent<Button3D>();
			ring.checkBoxSprite = Hit(side + "Check", new Vector3(60, -100, -10), ring.transform).AddComponent<CheckBox3D>();
			ring.checkBoxSprite.checkOnTexture = Tex("checkOn");
			ring.checkBoxSprite.checkOffTexture = Tex("checkOff");
			TeamStatDisplay stats = Obj(side + "Stats", new Vector3(120, 0, 0), ring.transform).AddComponent<TeamStatDisplay>();
			stats.ballHandlingObject = Obj(side + "BallHandlingBar", new Vector3(0, 40, 0), stats.transform, true);
			stats.speedObject = Obj(side + "SpeedBar", new Vector3(0, 20, 0), stats.transform, true);
			stats.shootingObject = Obj(side + "ShootingBar", new Vector3(0, 0, 0), stats.transform, true);
			stats.upsObject = Obj(side + "UpsBar", new Vector3(0, -20, 0), stats.transform, true);
			stats.dunkingObject = Obj(side + "DunkingBar", new Vector3(0, -40, 0), stats.transform, true);
			stats.teamNameObject = Obj(side + "TeamName", new Vector3(0, 60, 0), stats.transform, true);
			stats.teamNames = names;
			ring.statDisplay = stats;
			return ring;
		}

		TeamSelection ts = new GameObject("Team Selection").AddComponent<TeamSelection>();
		ts.gameTypeSelection = gts;
		ts.homeTeamRing = Ring("RingHome", "Home", 266);
		ts.visitorTeamRing = Ring("RingVisitor", "Visitor", 766);
		ts.homeSelector = Obj("HomeSelector", new Vector3(0, 0, -9), ts.homeTeamRing.transform, true);
		ts.visSelector = Obj("VisitorSelector", new Vector3(0, 0, -9), ts.visitorTeamRing.transform, true);
		ts.waitingForOpponentObject = Obj("WaitingForOpponent", new Vector3(512, -200, -330));
		ts.locatingProgressObject = Obj("LocatingProgress", new Vector3(512, -300, -330));
		ts.ballObject = Obj("Ball", new Vector3(622, -484, 1500));
		ts.blueLocatingTrail = Obj("BlueTrail", Vector3.zero).AddComponent<TrailRenderer>();
		ts.redLocatingTrail = Obj("RedTrail", Vector3.zero).AddComponent<TrailRenderer>();
		ts.versusText = Obj("VersusText", new Vector3(512, -300, -411));
		ts.hoopTroopLogo = Obj("HoopTroopLogo", new Vector3(-1400, -384, 600));
		ts.loadingDropShadow = Obj("LoadingDropShadow", new Vector3(-1400, -384, 500), null, true);
		ts.fadePlane = Obj("FadePlane", new Vector3(512, -384, -500), null, true);
		ts.readyHomeText = Obj("ReadyHome", new Vector3(407, -215, -313), null, true);
		ts.readyVisitorText = Obj("ReadyVisitor", new Vector3(638, -543, -313), null, true);
		ts.countDown = Obj("Countdown", Vector3.zero).AddComponent<Countdown>();
		ts.loadingbg = Tex("loadingbg", 200, 32);
		ts.seperatorBar = Tex("seperatorBar", 2, 32);
		ts.visitorArenaSelectTexture = Tex("visitorArenaSelect");
		ts.opponentHomeTexture = Tex("opponentHome");
		ts.opponentVisitorTexture = Tex("opponentVisitor");
		ts.colonTexture = Tex("colon", 16, 24);
		for (int i = 0; i < 10; i++) ts.numberTextures.Add(Tex("digit" + i, 16, 24));

		// the arena tiles: id - 50 is the arena index (0 stadium, 1 beach, 2 rooftop)
		ts.arenaGroup = Obj("Arenas", new Vector3(512, -384, -411));
		InteractiveElement2D Tile(string name, int id, float x)
		{
			InteractiveElement2D tile = Hit(name, new Vector3(x, 0, 0), ts.arenaGroup.transform).AddComponent<InteractiveElement2D>();
			tile.id = id;
			tile.frames = new[] { new Vector2(0, 0), new Vector2(256, 0), new Vector2(512, 0) };
			return tile;
		}
		ts.stadiumArena = Tile("StadiumArena", 50, -220);
		ts.beachArena = Tile("BeachArena", 51, 0);
		ts.rooftopArena = Tile("RooftopArena", 52, 220);
		ts.arenaSelector = Obj("ArenaSelector", new Vector3(512, -384, -415), null, true);
		ts.arenaText = Obj("ArenaText", new Vector3(512, -250, -411), null, true);
		ts.arenaText.active = false;
	}

	// The "NetworkManager" prefab's object: NetworkManager, ErrorBoxManager and FrontEndScript with its textures.
	internal static GameObject NetworkManagerObject(GameObject nm)
	{
		nm.AddComponent<NetworkManager>();
		nm.AddComponent<ErrorBoxManager>();
		FrontEndScript fe = nm.AddComponent<FrontEndScript>();
		fe.skin = new GUISkin { name = "FrontEndSkin" };
		fe.windowTexture = Tex("window", 32, 32);
		fe.fullscreenTexture = Tex("fullscreen", 32, 32);
		fe.quitTexture = Tex("quit", 32, 32);
		fe.windowTextureText = Tex("windowText", 96, 16);
		fe.fullscreenTextureText = Tex("fullscreenText", 96, 16);
		fe.quitTextureText = Tex("quitText", 64, 16);
		fe.yesButtonTexture = Tex("yes", 80, 40);
		fe.noButtonTexture = Tex("no", 80, 40);
		fe.areyousureyouwishtoquitTexture = Tex("areyousureyouwishtoquit", 400, 100);
		fe.stopLocatingTexture = Tex("stopLocating", 45, 15);
		return nm;
	}
}

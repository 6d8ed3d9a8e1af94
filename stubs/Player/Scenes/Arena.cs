// Stand-in for the Unity editor's scene files: the court that the arena levels (stadium, rooftop, ArenaBeach) share.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	// Home (character1_x) attacks backboard_right at -x, the visitors backboard_left at +x; the camera looks down -z.
	static class Arena
	{
		const float RimX = 14.2f, RimY = 3.05f;

		internal static GameObject Obj(string name, GameObject parent, float x, float y, float z)
		{
			GameObject go = new GameObject(name);
			if (parent) go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}
		static Material Mat(string name) { return new Material { name = name }; }
		static BoxCollider Box(GameObject go, float sx, float sy, float sz, bool trigger, string material)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(sx, sy, sz);
			box.isTrigger = trigger;
			if (material != null) box.sharedMaterial = new PhysicMaterial(material) { bounciness = 0.6f };
			return box;
		}
		static GameObject Shown(string name, GameObject parent, float x, float y, float z)
		{
			GameObject go = Obj(name, parent, x, y, z);
			go.AddComponent<Renderer>().sharedMaterial = Mat(name);
			return go;
		}

		// the character clips the CharacterStateController plays, with lengths that cover its timings and clip events
		static readonly Dictionary<string, float> clipLengths = new Dictionary<string, float>
		{
			{ "BallIdle", 1 }, { "dribbleidle", 0.8f }, { "PumpFake", 0.6f }, { "dribble1", 1.6f }, { "showoff", 5.5f },
			{ "layup", 1 }, { "layup2", 1.1f }, { "layup3", 1 }, { "easydunk", 1 }, { "dunk360", 1.3f }, { "dunk_betweenlegs", 1 },
			{ "dunk_2handed", 1 }, { "dunk_behindback", 1 }, { "dunk_hard", 1.1f }, { "dunk_overtheback_v2", 1.2f },
			{ "dunk_windmill", 1 }, { "dunk_AlleyOop", 1 }, { "jumpshot1", 1.2f }, { "2hand_shotturn", 1.3f }, { "fadeaway", 1.1f },
			{ "skyhook", 1 }, { "lobpass", 0.6f }, { "chestpass", 0.5f }, { "OFFspin", 0.8f }, { "OFFidle", 2 },
			{ "OFFidle_wave1", 1.5f }, { "OFFidle_wave2", 1.5f }, { "OFFidle_wave3", 1.5f }, { "run", 0.8f },
			{ "OFFcatchpass_high", 0.5f }, { "OFFcatchpass_low", 0.5f }, { "DEFidle", 1 }, { "DEFidlecover_WOball", 1 },
			{ "blockswipe", 1.2f }, { "DEF2hand_jumpblock", 1.2f }, { "steal", 0.8f }, { "rebuff", 1.4f }, { "win", 2 }, { "lose", 2 }
		};

		static readonly string[] soundNames =
		{
			"crowd", "ocean", "citysounds", "seagull1", "seagull2", "seagull3", "seagull4", "cityhorn1", "cityhorn2", "cityhorn3",
			"cityhorn4", "cityhorn5", "catch1", "catch2", "catch3", "catch4", "steal", "crowdoh", "whoosh", "bomb_whistle",
			"ballbounce1", "ballbounce2", "ballbounce_asphalt1", "ballbounce_asphalt2", "blockball", "shoot_short1", "shoot_short2",
			"shoot_long1", "shoot_long2", "spinmove1", "spinmove2", "footstep_gravel1", "footstep_gravel2", "footstep_gravel3",
			"ball_on_metal_backboard1", "ball_on_metal_backboard2", "ball_on_wood_backboard", "swish1", "swish2", "swish3",
			"score2pt", "score3pt", "crowdcheer", "goaltending"
		};

		// A bone chain under parent: each name one level deeper, offset from the one before.
		static GameObject Chain(GameObject parent, params object[] nameAndOffset)
		{
			for (int i = 0; i < nameAndOffset.Length; i += 2)
			{
				Vector3 o = (Vector3)nameAndOffset[i + 1];
				parent = Obj((string)nameAndOffset[i], parent, o.x, o.y, o.z);
			}
			return parent;
		}

		static GameObject Character(string name, List<AnimationClip> clips, Transform dizzy, Texture2D cursor, Material flash)
		{
			GameObject c = Engine.Prefab(name);
			CharacterStateController csc = c.AddComponent<CharacterStateController>();
			csc.objectName = name;
			csc.dizzyParticle = dizzy;
			csc.mMouseCursor = cursor;
			csc.flashMaterial = flash;
			c.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
			c.AddComponent<Animation>().clips = clips;
			foreach (string part in new[] { "shirt-1", "pants-1", "shoes-1", "body" }) Shown(part, c, 0, 0, 0);
			Obj("basketball_joint", c, 0.3f, 1.0f, 0.45f);
			// the biped: the bones the scripts read (hands held up at chest height, ready to catch)
			GameObject spine = Chain(c, "Bip_world", Vector3.zero, "Bip01", new Vector3(0, 1, 0), "Bip01 Pelvis", Vector3.zero,
				"Bip01 Spine", new Vector3(0, 0.1f, 0));
			Chain(spine, "Bip01 L Thigh", new Vector3(-0.1f, -0.1f, 0), "Bip01 L Calf", new Vector3(0, -0.45f, 0),
				"Bip01 L Foot", new Vector3(0, -0.4f, 0), "Bip01 L Toe0", new Vector3(0, -0.05f, 0.15f));
			GameObject neck = Chain(spine, "Bip01 Spine1", new Vector3(0, 0.1f, 0), "Bip01 Spine2", new Vector3(0, 0.1f, 0),
				"Bip01 Spine3", new Vector3(0, 0.15f, 0), "Bip01 Neck", new Vector3(0, 0.2f, 0));
			Chain(neck, "Bip01 Head", new Vector3(0, 0.15f, 0));
			foreach (string side in new[] { "R", "L" })
			{
				float s = side == "R" ? 1 : -1;
				Chain(neck, "Bip01 " + side + " Clavicle", new Vector3(0.15f * s, -0.05f, 0), "Bip01 " + side + " UpperArm", new Vector3(0.1f * s, -0.1f, 0),
					"Bip01 " + side + " Forearm", new Vector3(0.05f * s, -0.1f, 0.15f), "Bip01 " + side + " Hand", new Vector3(0, 0.1f, 0.2f),
					"Bip01 " + side + " Finger1", new Vector3(0, 0.05f, 0.05f), "Bip01 " + side + " Finger11", new Vector3(0, 0.03f, 0.02f),
					"Bip01 " + side + " Finger12", new Vector3(0, 0.03f, 0.02f));
			}
			return c;
		}

		static Spline Path(string name, params Vector3[] points)
		{
			GameObject go = Obj(name, null, points[0].x, points[0].y, points[0].z);
			Spline spline = go.AddComponent<Spline>();
			Transform[] t = new Transform[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				t[i] = Obj(name + "_" + i, null, points[i].x, points[i].y, points[i].z).transform;
				t[i].parent = go.transform;
			}
			spline.m_controlPoints = t;
			return spline;
		}

		internal static Camera Cam(string name, float x, float y, float z, float pitch, float yaw)
		{
			GameObject go = Obj(name, null, x, y, z);
			go.tag = "MainCamera";
			go.transform.rotation = Quaternion.Euler(pitch, yaw, 0);
			return go.AddComponent<Camera>();
		}

		static GameObject Backboard(string name, float side)
		{
			// side -1: backboard_right (the home team's goal), +1: backboard_left
			GameObject board = Obj(name, null, side * (RimX + 0.45f), 3.5f, 0);
			Box(board, 0.1f, 1.05f, 1.8f, false, "Wood");
			GameObject rim = Shown("rim03", board, -side * 0.45f, RimY - 3.5f, 0);
			Box(Obj("BasketDetecotorTop", rim, 0, 0, 0), 0.5f, 0.2f, 0.5f, true, null).gameObject.AddComponent<BackboardDetector>();
			GameObject bottom = Obj("BasketDetecotorBottom", rim, 0, -0.45f, 0);
			Box(bottom, 0.4f, 0.2f, 0.4f, true, null);
			bottom.AddComponent<BackboardDetector>();
			GameObject net = Shown("net", bottom, 0, 0.2f, 0);
			Animation swish = net.AddComponent<Animation>();
			swish.clips.Add(Engine.Clip("swish", 0.5f));
			return board;
		}

		internal static void Build()
		{
			// run straight from the editor (no FrontEnd before it): the FrontEnd's network manager object, as its prefab holds it
			if (!GameObject.Find("NetworkManager")) NetworkManagerObject(new GameObject("NetworkManager"));

			// the floor, and the stands around it that keep a loose ball on the court
			Box(Obj("Ground", null, 0, -10, 0), 60, 20, 40, false, "Court");
			foreach (float s in new[] { -1f, 1f })
			{
				Box(Obj("Stands", null, s * 30, 2, 0), 1, 6, 40, false, null);
				Box(Obj("Stands", null, 0, 2, s * 20), 60, 6, 1, false, null);
			}
			GameObject left = Backboard("backboard_left", 1), right = Backboard("backboard_right", -1);

			// ball
			GameObject ball = Obj("BasketballPrefab", null, 0, 0.2f, 0);
			BasketballScript bs = ball.AddComponent<BasketballScript>();
			ball.AddComponent<Rigidbody>();
			SphereCollider sphere = ball.AddComponent<SphereCollider>();
			sphere.radius = 0.2f;
			sphere.sharedMaterial = new PhysicMaterial("Ball") { bounciness = 0.8f };
			Obj("Trail", ball, 0, 0, 0).AddComponent<TrailRenderer>();
			Obj("Sparks", ball, 0, 0, 0).AddComponent<ParticleEmitter>();
			bs.leftScoringParticle = left.transform.Find("rim03");
			bs.rightScoringParticle = right.transform.Find("rim03");
			Shown("BallShadow", null, 0, 0.04f, 0);

			// sound
			GameObject sounds = Obj("SoundClipObj", null, 0, 0, 0);
			SoundScript ss = sounds.AddComponent<SoundScript>();
			foreach (string s in soundNames) ss.audioClips.Add(Engine.Sound(s, s == "crowd" || s == "ocean" || s == "citysounds" ? 30 : 1));

			// fireworks
			Obj("Fireworks", null, 0, 0, 0).AddComponent<Fireworks>().firework = Engine.Prefab("Firework").transform;

			// cameras: the GUI camera while loading, the game camera, the halftime fly-around
			Camera guiCam = Cam("CameraGUI", 0, 10, 20, 20, 180);
			Camera gameCam = Cam("CameraGame", 0, 7, 13, 20, 180);
			gameCam.gameObject.AddComponent<CameraScript>();
			SplineCameraMover intro = gameCam.gameObject.AddComponent<SplineCameraMover>();
			intro.cameraPath = Path("GameCameraPath", new Vector3(-10, 7, 12), new Vector3(0, 7, 13), new Vector3(10, 7, 12));
			intro.cameralookatPath = Path("GameCameraLookAtPath", Vector3.zero, Vector3.zero, Vector3.zero);
			Camera halftimeCam = Cam("CameraHalftime", -14, 6, 12, 20, 135);
			SplineCameraMover fly = halftimeCam.gameObject.AddComponent<SplineCameraMover>();
			fly.cameraPath = Path("HalftimeCameraPath", new Vector3(-14, 6, 12), new Vector3(0, 9, 15), new Vector3(14, 6, 12));
			fly.cameralookatPath = Path("HalftimeLookAtPath", new Vector3(-RimX, RimY, 0), new Vector3(0, 1, 0), new Vector3(RimX, RimY, 0));
			fly.timeToTraversePath = 20;

			// HUD
			GameObject ui = Obj("UIObject", null, 0, 0, 0);
			MainGUI gui = ui.AddComponent<MainGUI>();
			gui.halfTimeReport = ui.AddComponent<HalfTimeReport>();
			gui.guiCamera = guiCam; gui.gameCamera = gameCam; gui.halftimeCamera = halftimeCam;
			gui.m_style = new GUIStyle();
			gui.m_normalFont = new Font { name = "normal" }; gui.m_boldFont = new Font { name = "bold" };
			gui.m_italicFont = new Font { name = "italic" }; gui.m_largeFont = new Font { name = "large" };
			gui.colonTexture = Tex("colon"); gui.percentTexture = Tex("percent"); gui.seperatorBar = Tex("seperator_bar");
			gui.loadingLogoTexture = Tex("loading_logo", 488, 137); gui.loadingbg = Tex("loading_bg");
			gui.uiBar = Tex("ui_bar", 1024, 44); gui.uiBarFlip = Tex("ui_bar_flip", 257, 70);
			gui.homeScoreBar = Tex("home_score_bar"); gui.visitorScoreBar = Tex("visitor_score_bar");
			gui.shotClockBackground = Tex("shot_clock_background"); gui.periodOn = Tex("period_on"); gui.periodOff = Tex("period_off");
			gui.homePossesion = Tex("home_possession"); gui.visitorPossesion = Tex("visitor_possession");
			gui.offenseHelp = Tex("offense_help", 512, 128); gui.defenseHelp = Tex("defense_help", 512, 128);
			for (int i = 0; i < 10; i++) gui.numberTextures.Add(Tex("number_" + i));
			gui.shotClockInSound = Engine.Sound("shotclock_in", 0.5f); gui.shotClockOutSound = Engine.Sound("shotclock_out", 0.5f);
			gui.shotClockTickSound = Engine.Sound("shotclock_tick", 0.2f); gui.shotClockViolationSound = Engine.Sound("shotclock_violation", 1);
			gui.endOfPeriodSound = Engine.Sound("end_of_period", 1.5f);
			gui.gameMusic = Engine.Sound("game_music", 120); gui.halftimeMusic = Engine.Sound("halftime_music", 60);

			// the team manager and the world that spawns the four players
			Obj("TeamManagerPrefab", null, 0, 0, 0).AddComponent<TeamManager>().ballPoofPrefab = Engine.Prefab("BallPoof").transform;
			TheWorld world = Obj("TheWorld", null, 0, 0, 0).AddComponent<TheWorld>();
			foreach (NBATeams team in System.Enum.GetValues(typeof(NBATeams)))
			{
				world.uniforms.Add(Mat(team + "_home"));
				world.uniforms.Add(Mat(team + "_away"));
			}
			List<AnimationClip> clips = new List<AnimationClip>();
			foreach (KeyValuePair<string, float> kv in clipLengths) clips.Add(Engine.Clip(kv.Key, kv.Value));
			Transform dizzy = Engine.Prefab("DizzyStars").transform;
			Texture2D cursor = Tex("mouse_cursor");
			Material flash = Mat("alleyoop_flash");
			world.character_1_1 = Character("character1_1", clips, dizzy, cursor, flash);
			world.character_1_2 = Character("character1_2", clips, dizzy, cursor, flash);
			world.character_2_1 = Character("character2_1", clips, dizzy, cursor, flash);
			world.character_2_2 = Character("character2_2", clips, dizzy, cursor, flash);

			// markers, off-screen name indicators and blob shadows
			Shown("3DMarker_Ballcarrier", null, 0, 0.07f, 0);
			foreach (string id in new[] { "1_1", "1_2", "2_1", "2_2" })
			{
				Shown("3DMarker_" + id, null, 0, 0.09f, 0);
				GameObject name = Obj("PlayerName_" + id, null, 0, 0, 0);
				name.AddComponent<GUITexture>().texture = Tex("name_arrow_" + id);
				name.AddComponent<CharacterNameScript>();
				Shown("blob_shadow_" + id, null, 0, 0.04f, 0);
			}
		}
	}
}

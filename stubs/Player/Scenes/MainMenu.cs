// Stand-in for the Unity editor's scene file: the "MainMenu" level.
using UnityEngine;

public static partial class Scenes
{
	// The Quad UI menu: MenuManager with two screens (the first is MainMenu and its test button), the camera QuadUI
	// casts the pointer through, the home TeamSelectorRing with its prefabs, and the lightning and clouds backdrop.
	static void BuildMainMenu()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -1000);
		new GameObject("QuadUI").AddComponent<QuadUI>().cam = cam.AddComponent<Camera>();

		GameObject first = new GameObject("MainMenu");
		MainMenu menu = first.AddComponent<MainMenu>();
		menu.testButton = Hit("TestButton", Vector3.zero, first.transform).AddComponent<Button2D>();
		GameObject second = new GameObject("TeamScreen");
		second.AddComponent<Screen2D>();
		new GameObject("MenuManager").AddComponent<MenuManager>().screens = new Screen2D[] { menu, second.GetComponent<Screen2D>() };

		GameObject logo = Engine.Prefab("TeamLogo");
		logo.AddComponent<Renderer>();
		TeamLogoSprite2D sprite = logo.AddComponent<TeamLogoSprite2D>();
		sprite.frames = new Vector2[30];
		for (int i = 0; i < 30; i++) sprite.frames[i] = new Vector2(i % 8 * 128, i / 8 * 128);
		GameObject button = Engine.Prefab("TeamSelectButton");
		button.AddComponent<BoxCollider>();
		button.AddComponent<Renderer>();
		button.AddComponent<Button2D>();
		GameObject background = Engine.Prefab("TeamSelectButtonBackground");
		background.AddComponent<Renderer>();

		TeamSelectorRing ring = new GameObject("TeamSelectorRing").AddComponent<TeamSelectorRing>();
		ring.teamLogoPrefab = logo.transform;
		ring.teamSelectButtonPrefab = button.transform;
		ring.teamSelectButtonBackgroundPrefab = background.transform;
		ring.selectionObject = Obj("Selection", Vector3.zero, null, true);
		ring.selectionObject.AddComponent<Element2D>();
		ring.checkBoxSprite = Hit("CheckBox", Vector3.zero).AddComponent<InteractiveElement2D>();
		ring.checkBoxSprite.frames = new Vector2[] { new Vector2(0, 0), new Vector2(64, 0) };
		ring.readySprite = Obj("Ready", Vector3.zero, null, true).AddComponent<Element2D>();
		ring.selectionPulseSound = Engine.Sound("selectionPulse", 0.3f);
		ring.scrollWoosh = Engine.Sound("scrollWoosh", 0.2f);
		// nothing in the game sets the ring up: the scene opens the home ring, as the team screen's owner would
		ring.Initialize(0);
		ring.Open();

		LightningEffect lightning = new GameObject("Lightning").AddComponent<LightningEffect>();
		for (int i = 1; i <= 3; i++)
		{
			GameObject bolt = Engine.Prefab("Bolt" + i);
			bolt.AddComponent<Renderer>();
			lightning.lightningPrefabList.Add(bolt);
		}
		lightning.clips.Add(Engine.Sound("thunder", 1.5f));
		GameObject clouds = new GameObject("Clouds");
		clouds.transform.position = new Vector3(0, 300, 500);
		clouds.AddComponent<Clouds>();
	}
}

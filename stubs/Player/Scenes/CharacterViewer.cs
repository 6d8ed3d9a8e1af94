// Stand-in for the Unity editor's scene file: the "CharacterViewer" level.
using UnityEngine;

public static partial class Scenes
{
	// Two CharacterGen dummies (the home avatar slot, and the visitor's in its away jersey) build their models from the
	// TeamManager's character data; MainGUI takes the load progress (it needs the ball, the sound object and its cameras);
	// BootStrap.TheBootstrap lives on the NetworkManager object. The generated models carry no CharacterStateController,
	// so the viewer holds two characters: a fourth registration would make TeamManager give the models controllers.
	static void BuildCharacterViewer()
	{
		if (!GameObject.Find("NetworkManager")) NetworkManagerObject(new GameObject("NetworkManager"));
		new GameObject("TeamManagerPrefab").AddComponent<TeamManager>();

		GameObject ball = new GameObject("BasketballPrefab");
		ball.transform.position = new Vector3(0, 0.2f, 0);
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<ParticleEmitter>();
		ball.AddComponent<TrailRenderer>();
		ball.AddComponent<BasketballScript>();
		new GameObject("BallShadow").AddComponent<Renderer>();
		new GameObject("SoundClipObj").AddComponent<SoundScript>();
		MainGUI gui = new GameObject("UIObject").AddComponent<MainGUI>();
		gui.guiCamera = Arena.Cam("CameraGUI", 0, 1, 4, 0, 180);
		gui.gameCamera = Arena.Cam("CameraGame", 0, 1, 4, 0, 180);
		gui.halftimeCamera = Arena.Cam("CameraHalftime", 0, 1, 4, 0, 180);

		// the base model the generator copies: one child per part that takes a material, and the emitter CharacterGen stops
		GameObject model = Engine.Prefab("base_0");
		foreach (string part in new[] { "body-1", "shoes-1", "pants-1", "shirt-1", "hair-1", "mouth-1", "eyes-1", "sweat" })
		{
			GameObject child = new GameObject(part);
			child.transform.parent = model.transform;
			if (part == "sweat") child.AddComponent<ParticleEmitter>(); else child.AddComponent<Renderer>();
		}
		Engine.Resource("Characters/base_0", model);

		foreach (string name in new[] { "character1_1", "character2_1" })
		{
			GameObject dummy = new GameObject("CharacterGen" + name.Substring(9));
			dummy.transform.position = new Vector3(name == "character1_1" ? -1 : 1, 0, 0);
			CharacterGen gen = dummy.AddComponent<CharacterGen>();
			gen.characterName = name;
			gen.useVisitorJersey = name == "character2_1";
		}
	}
}

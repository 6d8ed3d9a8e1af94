// Test helper: loads a player scene the way the player does, and drives it with the player's input.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	// A fresh engine with the player's levels, then the named scene.
	public static void Load(string scene)
	{
		Engine.Reset();
		Engine.IsEditor = false;
		Scenes.RegisterAll();
		Engine.LoadLevel(scene);
	}

	public static void Run(int frames = 1) { for (int i = 0; i < frames; i++) Engine.Step(); }

	public static bool Drew(string text) { return Engine.Drawn.Any(d => d.Text == text || d.Texture == text); }

	// Point at an object and click it with the left mouse button, as `point NAME`, `press`, `release` do.
	public static void ClickObject(string name)
	{
		Engine.PointAt(GameObject.Find(name));
		Engine.MouseButton(0, true); Run();
		Engine.MouseButton(0, false); Run();
	}
}

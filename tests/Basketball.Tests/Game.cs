// Test helper: loads a player scene the way the player does, and drives it with the player's input.
using System;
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

	// Runs frames until done or the frames are spent (`frame` in place of a plain Run); whether done.
	public static bool Until(Func<bool> done, int frames, Action frame = null)
	{
		for (int i = 0; i < frames && !done(); i++) if (frame != null) frame(); else Run();
		return done();
	}

	public static bool Drew(string text) { return Engine.Drawn.Any(d => d.Text == text || d.Texture == text); }

	// The left mouse button down for a frame and up for a frame, as `press`, `run`, `release`, `run` do.
	public static void Press()
	{
		Engine.MouseButton(0, true); Run();
		Engine.MouseButton(0, false); Run();
	}

	// Point at an object and click it, as `point NAME` then Press.
	public static void ClickObject(string name)
	{
		Engine.PointAt(GameObject.Find(name));
		Press();
	}
}

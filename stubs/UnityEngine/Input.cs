// Stand-in for the Unity engine (UnityEngine): Input as a state the host sets; Down/Up last exactly one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Tab, Space, E, F, Q, R, LeftShift
	}

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		internal static Vector3 mousePos;

		internal static void Set(string name, bool pressed)
		{
			name = name.ToLowerInvariant();
			if (pressed && held.Add(name)) down.Add(name);
			if (!pressed && held.Remove(name)) up.Add(name);
		}
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); mousePos = Vector3.zero; }

		// Unity's key names: "space", "e", "left shift"...
		static string Name(KeyCode key)
		{
			string s = key.ToString();
			if (s.StartsWith("Left")) return "left " + s.Substring(4).ToLowerInvariant();
			return s.ToLowerInvariant();
		}

		public static Vector3 mousePosition { get { return mousePos; } }
		public static bool GetKey(string name) { return held.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyDown(string name) { return down.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyUp(string name) { return up.Contains(name.ToLowerInvariant()); }
		public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(Name(key)); }
		public static bool GetMouseButton(int button) { return GetKey("mouse " + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse " + button); }

		// The default axes without smoothing: arrows and WASD.
		public static float GetAxis(string axisName)
		{
			if (axisName == "Horizontal") return (GetKey("right") || GetKey("d") ? 1 : 0) - (GetKey("left") || GetKey("a") ? 1 : 0);
			if (axisName == "Vertical") return (GetKey("up") || GetKey("w") ? 1 : 0) - (GetKey("down") || GetKey("s") ? 1 : 0);
			return 0;
		}
		static string[] Button(string buttonName)
		{
			switch (buttonName)
			{
				case "Fire1": return new[] { "left ctrl", "mouse 0" };
				case "Jump": return new[] { "space" };
				default: throw new ArgumentException("Input Button " + buttonName + " is not setup.");
			}
		}
		public static bool GetButton(string buttonName) { return Array.Exists(Button(buttonName), GetKey); }
		public static bool GetButtonDown(string buttonName) { return Array.Exists(Button(buttonName), GetKeyDown); }
	}
}

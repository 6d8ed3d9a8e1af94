// Stand-in for the Unity engine (UnityEngine): Input as a state the host sets; Down/Up last exactly one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
		Mouse0, Mouse1, Mouse2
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

		// Unity's key names: "up", "space", "a", "1", "left shift", "left ctrl", "mouse 0"...
		static string Name(KeyCode key)
		{
			string s = key.ToString();
			if (s.EndsWith("Arrow")) return s.Substring(0, s.Length - 5).ToLowerInvariant();
			if (s.StartsWith("Alpha")) return s.Substring(5);
			if (s.StartsWith("Mouse")) return "mouse " + s.Substring(5);
			if (s.StartsWith("Left") || s.StartsWith("Right"))
			{
				string side = s.StartsWith("Left") ? "left" : "right", rest = s.Substring(side.Length).ToLowerInvariant();
				return side + " " + (rest == "control" ? "ctrl" : rest);
			}
			return s.ToLowerInvariant();
		}

		public static Vector3 mousePosition { get { return mousePos; } }
		public static bool GetKey(string name) { return held.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyDown(string name) { return down.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyUp(string name) { return up.Contains(name.ToLowerInvariant()); }
		public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(Name(key)); }
		public static bool GetKeyUp(KeyCode key) { return GetKeyUp(Name(key)); }
		public static bool GetMouseButton(int button) { return GetKey("mouse " + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse " + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp("mouse " + button); }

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
				case "Fire2": return new[] { "left alt", "mouse 1" };
				case "Jump": return new[] { "space" };
				default: throw new ArgumentException("Input Button " + buttonName + " is not setup.");
			}
		}
		public static bool GetButton(string buttonName) { return Array.Exists(Button(buttonName), GetKey); }
		public static bool GetButtonDown(string buttonName) { return Array.Exists(Button(buttonName), GetKeyDown); }
	}
}

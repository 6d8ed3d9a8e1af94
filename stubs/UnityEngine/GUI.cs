// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI/GUILayout that records what each OnGUI pass drew.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill }
	public enum TextAlignment { Left, Center, Right }
	public enum EventType { Repaint }

	// The one OnGUI pass of a frame stands for Unity's repaint event.
	public class Event { public static Event current = new Event(); public EventType type = EventType.Repaint; }

	// One thing drawn by an OnGUI pass: kind (label, button, box, texture, toggle, window), text, texture name, screen rect.
	public class GUIItem
	{
		public string Kind, Text, Texture;
		public Rect Rect;
		public override string ToString()
		{
			return Kind + (Text != null ? " \"" + Text + "\"" : "") + (Texture != null ? " [" + Texture + "]" : "")
				+ string.Format(" at {0:0},{1:0} {2:0}x{3:0}", Rect.x, Rect.y, Rect.width, Rect.height);
		}
	}

	public class GUISkin : Object { public Font font; }
	public class GUIStyleState { public Color textColor = Color.white; public Texture2D background; }
	public class RectOffset { public int left, right, top, bottom; }
	public class GUIStyle
	{
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset padding = new RectOffset();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			font = other.font;
			normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
			padding = new RectOffset { left = other.padding.left, right = other.padding.right, top = other.padding.top, bottom = other.padding.bottom };
		}
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static Color color = Color.white, contentColor = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		static readonly GUISkin defaultSkin = new GUISkin { name = "Default" };
		public static GUISkin skin;
		internal static List<GUIItem> lastDrawn = new List<GUIItem>(), drawing = new List<GUIItem>();
		internal static string clicked;

		internal static void Reset() { lastDrawn = new List<GUIItem>(); drawing = new List<GUIItem>(); clicked = null; }
		internal static void BeginPass() { drawing = new List<GUIItem>(); }
		// each script's OnGUI starts from the default GUI state
		internal static void BeginCall()
		{
			skin = defaultSkin; matrix = Matrix4x4.identity; color = contentColor = Color.white;
			GUILayout.areas.Clear();
		}
		internal static void EndPass() { lastDrawn = drawing; clicked = null; }

		internal static bool Record(string kind, string text, Texture tex, Rect r)
		{
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x, r.y, 0)), b = matrix.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax, 0));
			drawing.Add(new GUIItem { Kind = kind, Text = text, Texture = tex != null ? tex.name : null, Rect = new Rect(a.x, a.y, b.x - a.x, b.y - a.y) });
			bool hit = clicked != null && (clicked == text || tex != null && clicked == tex.name);
			if (hit) clicked = null;
			return hit;
		}

		public static void Label(Rect position, string text) { Record("label", text, null, position); }
		public static void Box(Rect position, string text) { Record("box", text, null, position); }
		public static void Box(Rect position, Texture image) { Record("box", null, image, position); }
		public static bool Button(Rect position, string text) { return Record("button", text, null, position); }
		public static bool Button(Rect position, Texture image) { return Record("button", null, image, position); }
		public static bool Toggle(Rect position, bool value, string text) { return Record("toggle", text, null, position) ? !value : value; }
		public static void DrawTexture(Rect position, Texture image) { Record("texture", null, image, position); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { Record("texture", null, image, position); }
	}

	public static class GUIUtility
	{
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Matrix4x4 m = Matrix4x4.identity;
			m.SetTRS(new Vector3(pivotPoint.x, pivotPoint.y, 0), Quaternion.identity, new Vector3(scale.x, scale.y, 1));
			Matrix4x4 back = Matrix4x4.identity;
			back.SetTRS(new Vector3(-pivotPoint.x, -pivotPoint.y, 0), Quaternion.identity, Vector3.one);
			GUI.matrix = m * back * GUI.matrix;
		}
	}

	public sealed class GUILayoutOption { }

	// Layout: elements flow down the current area (or across inside a horizontal group), 20 px high.
	public static class GUILayout
	{
		internal class Area { public Rect r; public float x, y, rowH; public bool horizontal; public Area outer; }
		internal static readonly Stack<Area> areas = new Stack<Area>();
		const float LineH = 20;

		static Area Current { get { if (areas.Count == 0) areas.Push(new Area { r = new Rect(0, 0, Screen.width, Screen.height) }); return areas.Peek(); } }
		static Rect Next(string text)
		{
			Area a = Current;
			float w = text != null ? text.Length * 8 + 8 : 20;
			Rect r = new Rect(a.r.x + a.x, a.r.y + a.y, a.horizontal ? w : Math.Max(w, a.r.width - a.x), LineH);
			if (a.horizontal) { a.x += w; a.rowH = Math.Max(a.rowH, LineH); } else a.y += LineH;
			return r;
		}

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }

		public static void Label(string text) { GUI.Record("label", text, null, Next(text)); }
		public static void Label(string text, GUIStyle style) { GUI.Record("label", text, null, Next(text)); }
		public static bool Button(string text) { return GUI.Record("button", text, null, Next(text)); }
		public static void Space(float pixels) { Area a = Current; if (a.horizontal) a.x += pixels; else a.y += pixels; }
		public static void FlexibleSpace() { }

		public static void BeginArea(Rect screenRect) { areas.Push(new Area { r = screenRect }); }
		public static void EndArea() { areas.Pop(); }
		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
			Area a = Current;
			areas.Push(new Area { r = new Rect(a.r.x + a.x, a.r.y + a.y, a.r.width - a.x, LineH), horizontal = true, outer = a });
		}
		public static void EndHorizontal() { Area h = areas.Pop(); Grow(h.outer, h.x, Math.Max(h.rowH, LineH)); }
		public static void BeginVertical(params GUILayoutOption[] options)
		{
			Area a = Current;
			areas.Push(new Area { r = new Rect(a.r.x + a.x, a.r.y + a.y, a.r.width - a.x, a.r.height - a.y), outer = a });
		}
		public static void EndVertical() { Area v = areas.Pop(); Grow(v.outer, v.r.width, v.y); }
		static void Grow(Area a, float w, float h) { if (a.horizontal) { a.x += w; a.rowH = Math.Max(a.rowH, h); } else a.y += h; }

		public static Rect Window(int id, Rect clientRect, GUI.WindowFunction func, string text)
		{
			GUI.Record("window", text, null, clientRect);
			areas.Push(new Area { r = new Rect(clientRect.x, clientRect.y + LineH, clientRect.width, clientRect.height - LineH) });
			try { func(id); } finally { areas.Pop(); }
			return clientRect;
		}
	}
}

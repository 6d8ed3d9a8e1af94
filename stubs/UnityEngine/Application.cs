// Stand-in for the Unity engine (UnityEngine): Time, Screen, Application, Debug, Resources, WWW.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static double now, real;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; private set; }
		public static float fixedDeltaTime = Engine.FixedStep;
		public static float timeScale = 1;
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static int frameCount { get; private set; }

		internal static void Reset() { now = real = 0; deltaTime = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = Engine.FixedStep; }
		internal static void Advance(float step)
		{
			deltaTime = step * timeScale;
			now += deltaTime;
			real += step;
			frameCount++;
		}
		// inside FixedUpdate deltaTime is the fixed step
		internal static float SetDelta(float dt) { float old = deltaTime; deltaTime = dt; return old; }
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static bool fullScreen;
		public static void SetResolution(int width, int height, bool fullscreen) { fullScreen = fullscreen; }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isEditor { get { return Engine.IsEditor; } }
		public static string dataPath { get { return Engine.DataPath; } }
		public static void LoadLevel(int index)
		{
			if (CanStreamedLevelBeLoaded(index)) Engine.RequestLevel(index);
			else Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
		}
		public static void LoadLevel(string name)
		{
			if (CanStreamedLevelBeLoaded(name)) Engine.RequestLevel(Engine.LevelIndex(name));
			else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}
		public static bool CanStreamedLevelBeLoaded(int levelIndex) { return levelIndex >= 0 && levelIndex < Engine.scenes.Count; }
		public static bool CanStreamedLevelBeLoaded(string levelName) { return Engine.scenes.Exists(s => s.Key == levelName); }
		public static float GetStreamProgressForLevel(string levelName) { return CanStreamedLevelBeLoaded(levelName) ? 1 : 0; }
		public static void ExternalCall(string functionName, params object[] args)
		{
			Console.WriteLine("external: " + functionName + "(" + string.Join(", ", Array.ConvertAll(args, a => "" + a)) + ")");
			if (Engine.External != null) Engine.External(functionName, args);
		}
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void Break() { }
	}

	public static class Resources
	{
		// What the scenes registered under the path (Engine.Resource), else a blank asset named after it.
		public static Object Load(string path, Type type)
		{
			Object o;
			if (Engine.resources.TryGetValue(path, out o) && type.IsInstanceOfType(o)) return o;
			string name = Path.GetFileName(path);
			if (type == typeof(GameObject)) return Engine.Prefab(name);
			o = (Object)Activator.CreateInstance(type);
			o.name = name;
			return o;
		}
	}

	// Reads file paths and file:// URLs at once; nothing leaves the machine.
	public class WWW : IDisposable
	{
		readonly string url;
		readonly byte[] bytes;
		internal bool isDone { get { return true; } }
		public WWW(string url)
		{
			this.url = url;
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			// in the web player a URL that begins with "/" is on the site the player came from: Application.dataPath here
			if (url.StartsWith("/") && !File.Exists(path)) path = Application.dataPath + url;
			bytes = !path.Contains("://") && File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
			if (bytes.Length == 0) Debug.LogError("WWW: cannot read " + url);
		}
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				// PNG size from its header, else a 2x2 blank; named after the file
				bool png = bytes.Length > 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
				Texture2D t = png ? new Texture2D(BigEndian(16), BigEndian(20)) : new Texture2D(2, 2);
				t.name = Path.GetFileNameWithoutExtension(url);
				return t;
			}
		}
		int BigEndian(int at) { return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3]; }
		public void Dispose() { }
	}
}

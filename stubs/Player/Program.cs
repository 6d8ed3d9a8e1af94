// Stand-in for the Unity player: builds a scene, then runs typed commands from standard input.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	// --realtime: frames run at their own pace and `run N` waits for N of them
	static bool realtime;
	static int framesToWait;
	const string Help = "commands: run [N] | screen | click TEXT | mouse X Y | point NAME | press | release | key NAME | keyup NAME | find NAME | level | quit";

	public static int Main(string[] args)
	{
		string scene = "0", gameData = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--editor") Engine.IsEditor = true;
			else if (args[i] == "--realtime") realtime = true;
			else if (args[i] == "--ip" && i + 1 < args.Length) Engine.IpAddress = args[++i];
			else if (args[i] == "--gamedata" && i + 1 < args.Length) gameData = System.IO.File.ReadAllText(args[++i]);
			else if (args[i] != "--") scene = args[i];
		}
		// as Unity does at each start; the tests keep the engine's fixed seed
		UnityEngine.Random.seed = Environment.TickCount;
		// the web page's part: it answers BootStrap's call for its attributes by sending its GameData to the BootStrap object
		if (gameData != null) Engine.External = (name, _) =>
		{
			GameObject page = name == "sendConfigurationAttributes" ? GameObject.Find("BootStrap") : null;
			if (page) page.SendMessage("attributeCallback", gameData);
		};
		Scenes.RegisterAll();
		int index;
		if (int.TryParse(scene, out index)) Engine.LoadLevel(index); else Engine.LoadLevel(scene);
		Console.WriteLine("level " + Application.loadedLevel + " " + Application.loadedLevelName);

		string line;
		if (realtime)
		{
			// the frames run by themselves, one each Engine.FixedStep of wall-clock time, as a Unity player's do;
			// standard input is read on the side and each command runs between two frames
			var lines = new System.Collections.Concurrent.BlockingCollection<string>();
			new System.Threading.Thread(() => { string read; while ((read = Console.ReadLine()) != null) lines.Add(read); lines.CompleteAdding(); }) { IsBackground = true }.Start();
			var frame = System.Diagnostics.Stopwatch.StartNew();
			while (!Engine.QuitRequested && (framesToWait > 0 || !lines.IsCompleted))
			{
				if (framesToWait == 0 && lines.TryTake(out line))
				{
					if (!Do(line)) break;
					continue;
				}
				int wait = (int)(Engine.FixedStep * 1000 - frame.ElapsedMilliseconds);
				if (wait > 0) System.Threading.Thread.Sleep(wait);
				frame.Restart();
				Engine.Step();
				if (framesToWait > 0) framesToWait--;
			}
		}
		else while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && Do(line)) { }
		Engine.Quit();
		return 0;
	}

	static bool Do(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#")) return true;
		int sp = line.IndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		try { return Command(cmd, arg); }
		catch (Exception e) { Console.WriteLine("error: " + e.Message); return true; }
	}

	static bool Command(string cmd, string arg)
	{
		switch (cmd)
		{
			case "run":
				int n = arg.Length > 0 ? int.Parse(arg) : 1;
				if (realtime) framesToWait = n;
				else for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Step();
				break;
			case "screen":
				foreach (GUIItem item in Engine.Drawn) Console.WriteLine("  " + item);
				break;
			case "click":
				if (!Engine.Drawn.Any(d => d.Text == arg || d.Texture == arg)) Console.WriteLine("(not drawn in the last pass: " + arg + ")");
				Engine.Click(arg);
				break;
			case "mouse":
				string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				Engine.MousePosition(float.Parse(xy[0]), float.Parse(xy[1]));
				break;
			case "point":
				GameObject target = Engine.Find(arg);
				if (!target) { Console.WriteLine("no object " + arg); break; }
				Engine.PointAt(target);
				// the mouse goes over the object too, for scripts that read Input.mousePosition
				if (Camera.main)
				{
					Vector3 s = Camera.main.WorldToScreenPoint(target.transform.position);
					Engine.MousePosition(s.x, s.y);
				}
				break;
			case "press": Engine.MouseButton(0, true); break;
			case "release": Engine.MouseButton(0, false); break;
			case "key": Engine.KeyDown(arg); break;
			case "keyup": Engine.KeyUp(arg); break;
			case "find":
				GameObject go = Engine.Find(arg);
				if (!go) { Console.WriteLine("no object " + arg); break; }
				Vector3 p = go.transform.position;
				Console.WriteLine(go.name + " active=" + go.active + " position=(" + p.x.ToString("0.##") + ", " + p.y.ToString("0.##") + ", " + p.z.ToString("0.##") + ")"
					+ (go.renderer ? " textures=" + string.Join("/", go.renderer.sharedMaterials.Where(m => m && m.mainTexture).Select(m => m.mainTexture.name)) : "")
					+ " components: " + string.Join(", ", go.GetComponents(typeof(Component)).Select(c => c.GetType().Name)));
				break;
			case "level": Console.WriteLine("level " + Application.loadedLevel + " " + Application.loadedLevelName); break;
			case "quit": return false;
			default: Console.WriteLine(Help); break;
		}
		return true;
	}
}

// Stand-in for the Unity engine (UnityEngine): the host side - scenes, frame loop, messages, coroutines, cloning.
//
// Host API (used by the player, the scene files and the tests; not Unity API):
//   Engine.RegisterScene(name, builder)   add a level in build order (index = order of registration; same name replaces)
//   Engine.LoadLevel(index | name)        build a level now (Application.LoadLevel waits for the end of the frame)
//   Engine.Step()                         run one frame of Engine.FixedStep (0.02 s) scaled by Time.timeScale
//   Engine.Reset()                        destroy everything (prefabs too), time 0, input, GUI, network cleared
//                                         (registered scenes and settings stay)
//   Engine.KeyDown(name) / KeyUp(name)    hold / release a key by Unity name ("space", "up", "a", "left shift", ...)
//   Engine.MouseButton(button, down)      press / release a mouse button (0 = left)
//   Engine.MousePosition(x, y)            mouse position in screen pixels (origin bottom left, as Unity)
//   Engine.Drawn                          what the last OnGUI pass drew (list of GUIItem: kind, text, texture, rect)
//   Engine.Click(text)                    the next OnGUI pass: the Button/Toggle with that text or texture name returns true
//   Engine.Find(name)                     a scene object by name or "a/b" path, active or not (GameObject.Find: active only)
//   Engine.PointAt(GameObject)            Physics.Raycast hits this object's collider (null: hits nothing)
//   Engine.IsEditor, Engine.IpAddress     settings (Application.isEditor, Network.player.ipAddress)
//   Engine.DataPath                       Application.dataPath (default: the "Data" folder beside the program)
//   Engine.Prefab(name)                   a new object outside the scene (a prefab): Find misses it, no messages;
//                                         Instantiate gives a live copy. Objects parented under it are prefab too.
//   Engine.Resource(path, asset)          Resources.Load(path) returns asset
//   Engine.Clip(name, length)             an AnimationClip of that length (put it in Animation.clips)
//   Engine.Sound(name, length)            an AudioClip of that length
//   Engine.Quit()                         OnApplicationQuit to every script (Application.Quit sets Engine.QuitRequested)
//   Engine.Exceptions                     exceptions thrown by game messages (they are printed, the frame goes on)
// Scene builders run like Unity's loading: Awake/OnEnable come after the builder returns, so set fields freely.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FixedStep = 0.02f;
		public static bool IsEditor, QuitRequested;
		public static string IpAddress;
		// the host page's answer to Application.ExternalCall (name, arguments), if the player gives one
		public static Action<string, object[]> External;
		public static string DataPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Data");
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static List<GUIItem> Drawn { get { return GUI.lastDrawn; } }

		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static List<MonoBehaviour> pendingAwake;
		static int pendingLevel = -1;
		internal static GameObject pointed;
		static double fixedAccum;

		internal class Invocation { public MonoBehaviour owner; public string method; public float at; }

		public static void RegisterScene(string name, Action builder)
		{
			int i = scenes.FindIndex(s => s.Key == name);
			if (i >= 0) scenes[i] = new KeyValuePair<string, Action>(name, builder);
			else scenes.Add(new KeyValuePair<string, Action>(name, builder));
		}
		public static void Quit() { SendAll("OnApplicationQuit", null); }
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.prefabRoot = true;
			return go;
		}
		public static void Resource(string path, Object asset) { resources[path] = asset; }
		public static AnimationClip Clip(string name, float length) { return new AnimationClip { name = name, length = length }; }
		public static AudioClip Sound(string name, float length) { return new AudioClip { name = name, len = length }; }
		public static void KeyDown(string name) { Input.Set(name, true); }
		public static void KeyUp(string name) { Input.Set(name, false); }
		public static void MouseButton(int button, bool down) { Input.Set("mouse " + button, down); }
		public static void MousePosition(float x, float y) { Input.mousePos = new Vector3(x, y, 0); }
		public static void Click(string text) { GUI.clicked = text; }
		public static void PointAt(GameObject go) { pointed = go; }
		public static GameObject Find(string name) { return GameObject.Find(name, true); }

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear(); resources.Clear(); Exceptions.Clear();
			pendingAwake = null; pendingLevel = -1; pointed = null; fixedAccum = 0;
			Time.Reset(); Input.Reset(); GUI.Reset(); Network.Reset(); Physics.Reset();
			Application.loadedLevel = -1; Application.loadedLevelName = ""; Screen.fullScreen = false; QuitRequested = false;
		}

		public static void LoadLevel(int index)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && go.live && !go.keep) DestroyNow(go);
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			Deferred(scenes[index].Value);
		}
		public static void LoadLevel(string name) { LoadLevel(LevelIndex(name)); }
		internal static int LevelIndex(string name)
		{
			int i = scenes.FindIndex(s => s.Key == name);
			if (i < 0) throw new ArgumentException("Level '" + name + "' is not in the build");
			return i;
		}
		internal static void RequestLevel(int level) { pendingLevel = level; }

		// Awake/OnEnable run once the builder (scene or Instantiate) has set every field, as Unity's loading does.
		static void Deferred(Action build)
		{
			bool outer = pendingAwake == null;
			if (outer) pendingAwake = new List<MonoBehaviour>();
			try { build(); }
			finally
			{
				if (outer)
				{
					List<MonoBehaviour> list = pendingAwake;
					pendingAwake = null;
					foreach (MonoBehaviour mb in list) if (!mb.awoken && !mb.destroyed && mb.go.live && mb.go.activeFlag) Wake(mb);
				}
			}
		}
		static void Awaken(MonoBehaviour mb)
		{
			if (pendingAwake != null) pendingAwake.Add(mb); else Wake(mb);
		}
		static void Wake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Call(mb, "Awake", null);
			if (mb.enabled && !mb.destroyed && mb.go.activeFlag) Call(mb, "OnEnable", null);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.comps.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && go.live && go.activeFlag) Awaken(mb);
			return c;
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeFlag == value) return;
			go.activeFlag = value;
			if (!go.live) return;
			foreach (Component c in go.comps.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (value) { if (!mb.awoken) Awaken(mb); else if (mb.enabled) Call(mb, "OnEnable", null); }
				else
				{
					if (mb.enabled && mb.awoken) Call(mb, "OnDisable", null);
					StopRoutines(mb);
				}
			}
		}
		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.awoken || !mb.go.live || !mb.go.activeFlag) return;
			Call(mb, mb.enabled ? "OnEnable" : "OnDisable", null);
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in objects.ToArray()) if (go.live) yield return go;
		}
		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in LiveObjects()) foreach (Component c in go.comps) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}
		static bool Runnable(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.go.activeFlag && mb.go.live; }
		internal static List<T> Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			// the type test first: live walks up to the root, and Live<Camera> runs for every Camera.main
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.comps) if (c is T && !c.destroyed && go.activeFlag && go.live) list.Add((T)c);
			return list;
		}

		// ---- messages by reflection
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo Method(Type type, string name)
		{
			var key = (type, name);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length > 0)) found = m;
			return methods[key] = found;
		}
		internal static bool Has(Component c, string name) { return Method(c.GetType(), name) != null; }
		// Calls the method if it exists; returns its result (a coroutine's IEnumerator is not started here).
		internal static object Call(Component c, string name, object arg)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { Convert(arg, ps[0].ParameterType) };
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); return null; }
		}
		static object Convert(object arg, Type to)
		{
			if (arg == null || to.IsInstanceOfType(arg)) return arg ?? (to.IsValueType ? Activator.CreateInstance(to) : null);
			try { return System.Convert.ChangeType(arg, to); } catch { return arg; }
		}
		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Console.WriteLine("Exception: " + e);
		}
		// A message: Start and the like may be coroutines.
		static void Message(MonoBehaviour mb, string name, object arg = null)
		{
			IEnumerator r = Call(mb, name, arg) as IEnumerator;
			if (r != null) StartCoroutine(mb, r);
		}
		internal static void SendAll(string name, object arg)
		{
			foreach (MonoBehaviour mb in Behaviours()) if (Runnable(mb) && Has(mb, name)) Message(mb, name, arg);
		}
		internal static bool Send(GameObject go, string name, object arg)
		{
			bool any = false;
			foreach (Component c in go.comps.ToArray())
				if (c is MonoBehaviour && !c.destroyed && Has(c, name)) { any = true; Message((MonoBehaviour)c, name, arg); }
			return any;
		}

		// ---- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, done = routine == null };
			if (routine == null) return c;
			routines.Add(c);
			Advance(c);
			return c;
		}
		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more)
			{
				// a coroutine waiting on this one goes on at once
				c.done = true;
				foreach (Coroutine r in routines.ToArray()) if (r.wait == c && !r.done) Advance(r);
				return;
			}
			object w = c.routine.Current;
			if (w is IEnumerator) w = StartCoroutine(c.owner, (IEnumerator)w);
			c.wait = w;
			c.frame = Time.frameCount;
			if (w is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)w).seconds;
		}
		static void StopRoutines(MonoBehaviour mb) { foreach (Coroutine r in routines) if (r.owner == mb) r.done = true; }
		static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (!c.done && (c.owner.destroyed || !c.owner.go.live || !c.owner.go.activeFlag)) c.done = true;
				if (!c.done && ready(c)) Advance(c);
			}
			routines.RemoveAll(c => c.done);
		}
		// yield null (and anything else) waits for the next frame
		static bool UpdateReady(Coroutine c)
		{
			object w = c.wait;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt - 1e-5f;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) return ((WWW)w).isDone;
			return !(w is WaitForFixedUpdate) && c.frame < Time.frameCount;
		}

		// ---- the frame
		public static void Step()
		{
			Time.Advance(FixedStep);
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.started && Runnable(mb)) { mb.started = true; Message(mb, "Start"); }
			fixedAccum = Time.fixedDeltaTime > 0 ? fixedAccum + Time.deltaTime : 0;
			while (Time.fixedDeltaTime > 0 && fixedAccum >= Time.fixedDeltaTime - 1e-6)
			{
				fixedAccum -= Time.fixedDeltaTime;
				float dt = Time.SetDelta(Time.fixedDeltaTime);
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.SetDelta(dt);
				Resume(c => c.wait is WaitForFixedUpdate);
			}
			Broadcast("Update");
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.at > Time.time + 1e-5f || !invokes.Contains(inv)) continue;
				invokes.Remove(inv);
				Message(inv.owner, inv.method);   // a destroyed owner's invokes are gone already
			}
			Resume(UpdateReady);
			foreach (Animation a in Live<Animation>()) if (a.enabled) a.Advance(Time.deltaTime);
			Broadcast("LateUpdate");
			GUI.BeginPass();
			Broadcast("OnGUI", GUI.BeginCall);
			GUI.EndPass();
			Input.EndFrame();
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
				if (d.Value <= Time.time + 1e-5f) { doomed.Remove(d); DestroyNow(d.Key); }
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadLevel(level);
			}
		}
		static void Broadcast(string name, Action before = null)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && Runnable(mb) && Has(mb, name)) { if (before != null) before(); Call(mb, name, null); }
		}

		// ---- destroy
		internal static void QueueDestroy(Object obj, float t) { doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.comps.ToArray()) if (!(c is Transform)) DestroyNow(c);
				go.transform.SetParentRaw(null);
				go.transform.destroyed = true;
				objects.Remove(go);
			}
			else if (comp != null)
			{
				if (comp is Transform) { DestroyNow(comp.go); return; }
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null && mb.awoken && comp.go.live)
				{
					if (mb.enabled && comp.go.activeFlag) Call(mb, "OnDisable", null);
					Call(mb, "OnDestroy", null);
				}
				comp.go.comps.Remove(comp);
				StopRoutines(mb);
				invokes.RemoveAll(i => i.owner == mb);
			}
			obj.destroyed = true;
		}

		// ---- Instantiate: deep copy of a hierarchy, references into the copy remapped
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject srcGo = Object.GameObjectOf(original);
			if (srcGo == null)
			{
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.id = Object.NextId();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = null;
			Deferred(() =>
			{
				root = CopyTree(srcGo, map);
				root.name = srcGo.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> kv in map)
					if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
				if (position.HasValue) root.transform.position = position.Value;
				if (rotation.HasValue) root.transform.rotation = rotation.Value;
			});
			return original is GameObject ? root : map[original];
		}
		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name);
			map[src] = dst;
			dst.tag = src.tag; dst.activeFlag = src.activeFlag;
			map[src.transform] = dst.transform;
			foreach (Component c in src.comps)
				if (!(c is Transform) && !c.destroyed) map[c] = AddComponent(dst, c.GetType());   // Awake waits for Deferred
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, map).transform.SetParentRaw(dst.transform);
			return dst;
		}
		// Engine types copy all their fields; game types (components and [Serializable] classes) their public ones.
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || !f.IsPublic && t.Assembly != typeof(Engine).Assembly) continue;
					object v;
					if (CopyValue(f.GetValue(src), map, out v)) f.SetValue(dst, v);
				}
		}
		// Unity's serialisation: values, engine objects (remapped), arrays and lists, [Serializable] classes; nothing else.
		static bool CopyValue(object v, Dictionary<Object, Object> map, out object result)
		{
			result = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			Object o = v as Object;
			if (o != null) { Object m; if (map.TryGetValue(o, out m)) result = m; return true; }
			Type t = v.GetType();
			if (t.IsArray)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) { object e; if (CopyValue(a.GetValue(i), map, out e)) a.SetValue(e, i); }
				result = a;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) { object e; CopyValue(x, map, out e); l.Add(e); }
				result = l;
				return true;
			}
			if (t.IsSerializable && t.Assembly != typeof(object).Assembly && !(v is Delegate))
			{
				object copy = Activator.CreateInstance(t, true);
				CopyFields(v, copy, map);
				result = copy;
				return true;
			}
			return false;
		}

		// Resolves "ClassName" across the loaded assemblies (the game is Assembly-CSharp).
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			Type cached;
			if (types.TryGetValue(name, out cached)) return cached;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType(name, false);
				if (t == null)
					try { t = Array.Find(asm.GetTypes(), x => x.Name == name && typeof(Component).IsAssignableFrom(x)); } catch (ReflectionTypeLoadException) { }
				if (t != null && typeof(Component).IsAssignableFrom(t)) return types[name] = t;
			}
			throw new ArgumentException("No component class named " + name);
		}
	}
}

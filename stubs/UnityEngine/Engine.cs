// Stand-in for the Unity engine's player loop, scenes, time, application, PlayerPrefs and Debug; Unity is not here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	// The host's side of the engine: scenes by name, the frame loop, prefabs.
	public static class Engine
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal static List<Object> toDestroy = new List<Object>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static string pendingScene;
		internal static AsyncOperation loading;
		public static string Scene { get; private set; }
		public static bool Quit { get; internal set; }
		public static int FrameCount { get; private set; }
		public const float FrameTime = 1f / 30f;

		public static void AddScene(string name, Action build) { scenes[name] = build; }

		public static void MakePrefab(GameObject go)
		{
			go.inScene = false;
			all.Remove(go);
			foreach (Transform child in go.transform.children)
				MakePrefab(child.gameObject);
		}

		public static List<GameObject> SceneObjects()
		{
			List<GameObject> live = new List<GameObject>();
			foreach (GameObject go in all)
				if (!go.destroyed)
					live.Add(go);
			return live;
		}

		public static void LoadScene(string name)
		{
			foreach (GameObject go in all)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			all.Clear();
			toDestroy.Clear();
			Physics.Reset();
			Scene = name;
			Console.WriteLine("scene: " + name);
			scenes[name]();
		}

		static bool Runs(Component c)
		{
			return c is MonoBehaviour && !c.destroyed && c.gameObject.activeSelf && c.gameObject.inScene;
		}

		public static void Frame()
		{
			if (loading != null && loading.Advance())
			{
				pendingScene = loading.scene;
				loading = null;
			}
			if (pendingScene != null)
			{
				string s = pendingScene;
				pendingScene = null;
				LoadScene(s);
			}
			// Each frame advances game time by a fixed 1/30 second times timeScale, and
			// realtimeSinceStartup by 1/30 whatever the scale. Unity measures both from the real
			// clock. With a timeScale of 0 here, Time.time stops but realtimeSinceStartup keeps
			// rising by one frame step each call.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += FrameTime;
			FrameCount++;
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in all.ToArray())
				foreach (Component c in go.components.ToArray())
					if (Runs(c) && ((MonoBehaviour)c).enabled)
						scripts.Add((MonoBehaviour)c);
			foreach (MonoBehaviour m in scripts)
			{
				if (!m.started && Runs(m) && m.enabled)
				{
					m.started = true;
					Call(m, "Start", null);
				}
			}
			Physics.Step();
			foreach (MonoBehaviour m in scripts)
				if (m.started && Runs(m) && m.enabled)
					Call(m, "Update", null);
			foreach (MonoBehaviour m in scripts)
				if (Runs(m))
					RunRoutines(m);
			foreach (MonoBehaviour m in scripts)
				if (m.started && Runs(m) && m.enabled)
					Call(m, "LateUpdate", null);
			foreach (Object o in toDestroy.ToArray())
				DestroyNow(o);
			toDestroy.Clear();
			Input.EndFrame();
		}

		static void RunRoutines(MonoBehaviour m)
		{
			foreach (Coroutine co in m.coroutines.ToArray())
				if (!co.Step())
					m.coroutines.Remove(co);
			foreach (Invocation inv in m.invokes.ToArray())
			{
				if (Time.time + 0.0001f < inv.due || m.destroyed)
					continue;
				if (inv.repeat >= 0)
					inv.due += Math.Max(inv.repeat, FrameTime);
				else
					m.invokes.Remove(inv);
				Call(m, inv.method, null);
			}
		}

		static void DestroyNow(Object o)
		{
			GameObject go = o as GameObject;
			if (go == null)
			{
				o.destroyed = true;
				if (o is Component && ((Component)o).gameObject != null)
					((Component)o).gameObject.components.Remove((Component)o);
				return;
			}
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			all.Remove(go);
			foreach (Transform child in go.transform.children.ToArray())
				DestroyNow(child.gameObject);
			if (go.transform.parent != null && !go.transform.parent.destroyed)
				go.transform.parent.children.Remove(go.transform);
		}

		// Calls a message method (any visibility) by reflection, as the engine does.
		internal static void Call(Component target, string method, object arg)
		{
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != method)
						continue;
					ParameterInfo[] ps = mi.GetParameters();
					if (ps.Length > 1 || (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType))
						continue;
					try
					{
						object result = mi.Invoke(target, ps.Length == 1 ? new object[] { arg } : null);
						if (result is System.Collections.IEnumerator)
							((MonoBehaviour)target).StartCoroutine((System.Collections.IEnumerator)result);
					}
					catch (TargetInvocationException e)
					{
						Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + t.Name + "." + method + "\n" + e.InnerException.StackTrace);
					}
					return;
				}
			}
		}

		internal static Type TypeByName(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found))
				return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetTypes())
					if (t.Name == name && typeof(Component).IsAssignableFrom(t))
						found = t;
			types[name] = found;
			return found;
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1f;
		public static float realtimeSinceStartup;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, Android }
	public enum ThreadPriority { Normal, High }

	public static class Application
	{
		/// <summary>
		/// Always reports Android, whatever the host runs on, while Unity returns the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;

		public static void LoadLevel(string name) { Engine.pendingScene = name; }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			if (Engine.loading == null || Engine.loading.scene != name)
				Engine.loading = new AsyncOperation(name);
			return Engine.loading;
		}

		public static void Quit() { Engine.Quit = true; }
	}

	// A background scene load: its progress rises over about five seconds of frames.
	public sealed class AsyncOperation : YieldInstruction
	{
		internal string scene;
		int frames;
		const int FramesToLoad = 170;
		public bool isDone;

		internal AsyncOperation(string scene) { this.scene = scene; }

		public float progress { get { return isDone ? 1f : Mathf.Min(0.9f, (float)frames / FramesToLoad); } }

		internal bool Advance()
		{
			frames++;
			if (frames < FramesToLoad)
				return false;
			isDone = true;
			return true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("log: " + message); }
		public static void LogError(object message) { Console.WriteLine("log: error: " + message); }
	}

	// Kept in a text file (PLAYERPREFS, else playerprefs.txt), one key=value a line.
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;

		static string Path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; } }

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, int>();
					if (File.Exists(Path))
						foreach (string line in File.ReadAllLines(Path))
						{
							int eq = line.LastIndexOf('=');
							if (eq > 0)
								values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
						}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		/// <summary>
		/// Each SetInt rewrites the whole file at once, while Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value; Save(); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> kv in Values)
				lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(Path, lines);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 800 by 480 that changes only when assigned, while Unity reports the size of the
		/// actual screen or window through read-only properties.
		/// </summary>
		public static int width = 800;
		public static int height = 480;
	}
}

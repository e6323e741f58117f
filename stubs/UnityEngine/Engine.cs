// Stand-in for Unity (UnityEngine): the frame loop, coroutines, messages, scenes, time, input and
// PlayerPrefs. Engine is the host-facing part that the example (the console host) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static int frame;
		internal static double time;
		static bool building;
		static int pendingLevel = -1;

		// Host side: the scene table, the input of this frame, and whether the game asked to quit.
		public static string[] sceneNames = new string[0];
		public static Action<int> buildScene;
		public static Touch[] touches = new Touch[0];
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static bool quit;
		internal static readonly HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();

		internal class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public int resumeFrame;
			public double resumeTime;
			public bool stopped;
		}

		// A fresh start: no objects, time 0, PlayerPrefs only as saved in their file, a seeded random sequence.
		public static void Reset(int seed)
		{
			objects.Clear(); destroyQueue.Clear(); routines.Clear();
			frame = 0; time = 0; pendingLevel = -1; quit = false;
			touches = new Touch[0]; keys.Clear(); keysBefore.Clear();
			Physics.Clear();
			PlayerPrefs.Clear();
			Random.rng = new System.Random(seed);
		}

		public static void LoadScene(int index) { Load(index, false); }

		static void Load(int index, bool notify)
		{
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && !g.persistent) Destroy(g);
			Application.loadedLevel = index;
			building = true;
			try { buildScene(index); } finally { building = false; }
			foreach (GameObject g in objects.ToArray()) AwakeOne(g);
			if (notify)
				foreach (GameObject g in objects.ToArray()) Send(new[] { g }, "OnLevelWasLoaded", index, true, SendMessageOptions.DontRequireReceiver);
		}

		internal static void RequestLoad(int index) { pendingLevel = index; }

		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			time += deltaTime;
			frame++;
			foreach (MonoBehaviour b in Live()) if (!b.started) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in Live()) Call(b, "FixedUpdate");
			Physics.Step();
			foreach (MonoBehaviour b in Live()) Call(b, "Update");
			foreach (Routine r in routines.ToArray())
				if (frame >= r.resumeFrame && time >= r.resumeTime - 1e-6) Advance(r);
			foreach (MonoBehaviour b in Live()) Call(b, "OnGUI");
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				Destroy(o);
			}
			if (pendingLevel >= 0) { int level = pendingLevel; pendingLevel = -1; Load(level, true); }
			keysBefore.Clear(); keysBefore.UnionWith(keys);
		}

		// The behaviours of this moment that are awake on active objects, checked again as each is called.
		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject g in objects.ToArray())
				foreach (Component c in g.components.ToArray())
				{
					var b = c as MonoBehaviour;
					if (b != null && b.awoken && !b.destroyed && g.activeInHierarchy) yield return b;
				}
		}

		static void Destroy(Object o)
		{
			if (o.destroyed) return;
			var g = o as GameObject;
			if (g == null)
			{
				o.destroyed = true;
				((Component)o).gameObject.components.Remove((Component)o);
				return;
			}
			foreach (GameObject d in g.Tree(false).ToArray())
			{
				d.destroyed = true;
				foreach (Component c in d.components) c.destroyed = true;
				objects.Remove(d);
			}
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
		}

		internal static void AwakeTree(GameObject root)
		{
			if (building) return;
			foreach (GameObject g in root.Tree(true).ToArray()) AwakeOne(g);
		}

		static void AwakeOne(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				var b = c as MonoBehaviour;
				if (b != null && !b.awoken && g.activeInHierarchy) { b.awoken = true; Call(b, "Awake"); }
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[key] = found;
		}

		static void Call(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m != null && m.GetParameters().Length == 0) Invoke(b, m, new object[0]);
		}

		static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				var routine = m.Invoke(b, args) as IEnumerator;
				if (routine != null) b.StartCoroutine(routine, m.Name);
			}
			catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
		}

		internal static void Advance(Routine r)
		{
			bool more = false;
			if (!r.stopped && !r.owner.destroyed && r.owner.gameObject.activeInHierarchy)
			{
				try { more = r.body.MoveNext(); }
				catch (Exception e) { Console.WriteLine(e); }
			}
			if (!more || r.stopped) { routines.Remove(r); return; }
			var wait = r.body.Current as WaitForSeconds;
			r.resumeFrame = frame + 1;
			// Every yielded value except WaitForSeconds, a WaitForFixedUpdate or another coroutine
			// for example, only resumes on the next frame in this stub; Unity waits on such
			// objects.
			r.resumeTime = wait == null ? 0 : time + wait.seconds;
		}

		// SendMessage and its kin: every MonoBehaviour of the active objects that has the method.
		internal static void Send(IEnumerable<GameObject> targets, string method, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in targets.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
				{
					var b = c as MonoBehaviour;
					MethodInfo m = b == null || b.destroyed ? null : FindMethod(b.GetType(), method);
					if (m == null) continue;
					received = true;
					ParameterInfo[] ps = m.GetParameters();
					object arg = null;
					if (ps.Length == 1 && !(hasValue && Convert(value, ps[0].ParameterType, out arg)))
					{
						Debug.LogError("Failed to call function " + method + " of class " + b.GetType().Name + " with " + (hasValue ? "a " + (value == null ? "null" : value.GetType().Name) : "no") + " value");
						continue;
					}
					Invoke(b, m, ps.Length == 0 ? new object[0] : new[] { arg });
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		static bool Convert(object value, Type type, out object result)
		{
			result = value;
			if (value == null) return !type.IsValueType;
			if (type.IsInstanceOfType(value)) return true;
			if (value is IConvertible && type.IsPrimitive && value.GetType().IsPrimitive && type != typeof(bool))
			{
				result = System.Convert.ChangeType(value, type);
				return true;
			}
			return false;
		}
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get; internal set; } = 1 / 60f;
		/// <summary>
		/// Always 1 here, with no setter; Unity lets scripts set the time scale, for instance to 0
		/// to pause.
		/// </summary>
		public static float timeScale { get { return 1; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 480 in this stub, while Unity reports the real window or display size.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		/// <summary>
		/// Always false here, so scripts take their player branches; in Unity it is true inside the
		/// editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static void LoadLevel(string name) { Engine.RequestLoad(Array.IndexOf(Engine.sceneNames, name)); }
		/// <summary>
		/// This only raises a flag for the host to read; Unity closes the running player.
		/// </summary>
		public static void Quit() { Engine.quit = true; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches { get { return (Touch[])Engine.touches.Clone(); } }
		public static int touchCount { get { return Engine.touches.Length; } }
		public static Touch GetTouch(int index) { return Engine.touches[index]; }
		public static bool GetKey(KeyCode key) { return Engine.keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key) && !Engine.keysBefore.Contains(key); }
		// Buttons and axes serve only the scripts' editor branches: no input.
		public static bool GetButton(string name) { return false; }
		public static bool GetButtonUp(string name) { return false; }
		public static float GetAxis(string name) { return 0; }
	}

	// Kept in memory; where the environment variable PLAYERPREFS names a file, read from it at first use and written at each Set.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				string file = Environment.GetEnvironmentVariable("PLAYERPREFS");
				if (!string.IsNullOrEmpty(file) && File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						string[] p = line.Split('\t');
						values[p[0]] = p[1] == "i" ? int.Parse(p[2]) : p[1] == "f" ? (object)float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture) : p[2];
					}
				return values;
			}
		}

		internal static void Clear() { values = null; }

		static void Set(string key, object value)
		{
			Values[key] = value;
			string file = Environment.GetEnvironmentVariable("PLAYERPREFS");
			if (string.IsNullOrEmpty(file)) return;
			File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" +
				System.Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture)));
		}

		static T Get<T>(string key, T fallback) { object v; return Values.TryGetValue(key, out v) && v is T ? (T)v : fallback; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static string GetString(string key) { return Get(key, ""); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
	}
}

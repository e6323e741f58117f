// Drives the example as a player does: a fresh engine, saved PlayerPrefs, a start scene and typed commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
	static StringWriter output;

	// Starts the example at the scene after saving the PlayerPrefs given as key, value pairs.
	public static void Start(int scene, params object[] prefs)
	{
		Engine.Reset(1);
		// Prefs come as key, value pairs. The value's type picks SetInt, SetFloat or SetString,
		// and any other type fails the string cast.
		for (int i = 0; i < prefs.Length; i += 2)
		{
			if (prefs[i + 1] is int) PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
			else if (prefs[i + 1] is float) PlayerPrefs.SetFloat((string)prefs[i], (float)prefs[i + 1]);
			else PlayerPrefs.SetString((string)prefs[i], (string)prefs[i + 1]);
		}
		// Output is captured before the scene starts, so startup prints are caught too.
		output = new StringWriter();
		Console.SetOut(output);
		Program.Start(scene);
	}

	// A game level reached from the boot scene, its help read (the game paused until then) unless asked not to.
	public static void Level(int level, bool readHelp = true, params object[] prefs)
	{
		Start(level, prefs);
		Do("wait 0.6");
		if (readHelp) Do("tap next_help_button");
	}

	// Runs the commands; returns what the game printed meanwhile.
	public static string Do(params string[] commands)
	{
		// Cleared so the string returned holds only what these commands printed.
		output.GetStringBuilder().Clear();
		foreach (string c in commands) Program.Command(c);
		return output.ToString();
	}

	public static string Screen() { return Do("screen"); }

	public static GameObject Obj(string path)
	{
		// A path may be given as its tail after any '/', and the first active match wins.
		return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && (Path(g.transform) == path || Path(g.transform).EndsWith("/" + path)));
	}

	public static gamemanager Manager() { return Get<gamemanager>("game_manager"); }
	public static hero_controler Hero() { return Get<hero_controler>("Player"); }

	// Defibrillators as a paid purchase would leave them (the test's own call: the purchase itself stays unpaid).
	public static void Reanimators(int count) { typeof(gamemanager).GetField("reanimators", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Manager(), count); }

	public static T Prefab<T>(string name) where T : Component
	{
		// Prefabs are direct children of an object named "prefabs". First throws if there is none.
		return Engine.objects.First(g => g.name == name && g.transform.parent != null && g.transform.parent.name == "prefabs").GetComponent<T>();
	}

	// A copy of a prefab, placed as the spawner places it.
	public static GameObject Spawn(string prefab, float x, float z)
	{
		return Object.Instantiate(Prefab<Transform>(prefab).gameObject, new Vector3(x, 0, z), Quaternion.identity) as GameObject;
	}

	// The local clock reads the minute given past the hour: a time zone of that offset from UTC; a negative minute gives the machine's zone back.
	public static void Clock(int minute)
	{
		string zone = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "clock_zone");
		var tzif = new MemoryStream();
		tzif.Write(System.Text.Encoding.ASCII.GetBytes("TZif"));
		tzif.Write(new byte[16]);
		// For minute 15 at UTC minute 40: (15 - 40) % 60 = -25, then +60 and % 60 give 35, and 35
		// * 60 = 2100 seconds.
		int offset = ((minute - DateTime.UtcNow.Minute) % 60 + 60) % 60 * 60;
		foreach (int n in new[] { 0, 0, 0, 0, 1, 4, offset }) tzif.Write(new[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n });
		tzif.Write(new byte[] { 0, 0, (byte)'C', (byte)'L', (byte)'K', 0 });
		File.WriteAllBytes(zone, tzif.ToArray());
		Environment.SetEnvironmentVariable("TZ", minute < 0 ? null : zone);
		// TimeZoneInfo caches the local zone, so clearing it makes the new TZ take effect.
		TimeZoneInfo.ClearCachedData();
	}

	static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

	public static T Get<T>(string path) where T : Component { return Obj(path).GetComponent<T>(); }

	public static bool Active(string path) { return Obj(path) != null; }

	// A screen point of a world position, as the camera tagged MainCamera sees it.
	public static string TapAt(Vector3 world)
	{
		Vector3 p = GameObject.FindGameObjectWithTag("MainCamera").camera.WorldToScreenPoint(world);
		// The screen coordinates are truncated to whole pixels.
		return "tap " + (int)p.x + " " + (int)p.y;
	}
}

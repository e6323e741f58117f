// Stand-in for Unity as the host program: builds the scenes (Scenes.cs), feeds touches and keys from typed
// commands and runs the frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Seconds of game time per Frame; Start sets 1/60 again and the fps command replaces it, so "fps
/// 30" makes each frame last 1/30 s.
/// </summary>
public static class Program
{
	static float frameTime = 1 / 60f;

	public static int Main(string[] args)
	{
		Engine.Reset(Environment.TickCount);
		// The optional first argument picks the scene; int.Parse throws when it is not a whole
		// number.
		Start(args.Length > 0 ? int.Parse(args[0]) : 0);
		string line;
		// Commands are read until input ends, the quit command makes Command return false, or the
		// game sets Engine.quit.
		while (!Engine.quit && (line = Console.ReadLine()) != null && Command(line)) { }
		return 0;
	}

	public static void Start(int scene)
	{
		frameTime = 1 / 60f;
		Engine.sceneNames = Scenes.names;
		Engine.buildScene = Scenes.Build;
		// A later scene is reached as the game reaches it: through the boot scene and the menu.
		Engine.LoadScene(scene == 0 ? 0 : 8);
		// Any scene other than 0 and 8 first runs one frame of the menu, and scenes 2 through 7
		// are then loaded just as a load command would load them.
		if (scene != 0 && scene != 8) Frame();
		if (scene > 1 && scene < 8) Command("load " + scene);
	}

	// One command; false once the run should end.
	public static bool Command(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		// Each word after the verb becomes an invariant-culture number, or NaN when it does not
		// parse, so "tap fire" gives n = [NaN].
		float[] n = w.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
		bool numbers = n.All(v => !float.IsNaN(v));
		// Cases are chosen by verb and argument count, such as "drag/5" for "drag 10 20 50 0 0.5";
		// the numeric cases also need every argument to parse.
		switch (w[0] + "/" + n.Length)
		{
			case "wait/1" when numbers: Frames(n[0]); break;
			case "fps/1" when numbers && n[0] > 0: frameTime = 1 / n[0]; break;
			case "tap/2" when numbers: Press(new Vector2(n[0], n[1]), 0); break;
			// Here the first argument names an object; hold needs its second argument to be a
			// number, so "hold fire 0.5" presses for half a second.
			case "tap/1": case "hold/2" when !float.IsNaN(n[n.Length - 1]):
				GUITexture g = Find(w[1]);
				if (g == null) { Console.WriteLine("no active GUITexture named " + w[1]); break; }
				Rect r = g.screenRect;
				// The press lands on the middle of the texture's screen rectangle.
				Press(new Vector2(r.x + r.width / 2, r.y + r.height / 2), w[0] == "hold" ? n[1] : 0);
				break;
			case "drag/5" when numbers: Drag(new Vector2(n[0], n[1]), new Vector2(n[2], n[3]), n[4]); break;
			// The key is seen for one frame only, because Frame clears the keys after the step.
			case "key/1" when w[1] == "Escape": Engine.keys.Add(KeyCode.Escape); Frame(); break;
			case "pause/0": case "resume/0":
				// A copy of the object list is walked, so receivers can add or remove objects.
				foreach (GameObject g2 in Engine.objects.ToArray())
					Engine.Send(new[] { g2 }, "OnApplicationPause", w[0] == "pause", true, SendMessageOptions.DontRequireReceiver);
				break;
			case "load/1" when numbers: Application.LoadLevel((int)n[0]); Frame(); break;
			case "screen/0": ShowScreen(); break;
			case "quit/0": return false;
			default: Console.WriteLine("unknown command: " + line.Trim()); break;
		}
		return !Engine.quit;
	}

	/// <summary>
	/// Touches and keys last for exactly one step and are cleared after it.
	/// </summary>
	static void Frame(params Touch[] touches)
	{
		Engine.touches = touches;
		Engine.Step(frameTime);
		Engine.touches = new Touch[0];
		Engine.keys.Clear();
	}

	static void Frames(float seconds)
	{
		// Frames run = seconds / frameTime, rounded: 1 s at 60 fps gives 60 frames, and 0.005 s
		// gives none; a quit stops the loop early.
		for (int i = 0; i < Math.Round(seconds / frameTime) && !Engine.quit; i++) Frame();
	}

	static Touch At(Vector2 at, Vector2 delta, TouchPhase phase) { return new Touch { position = at, deltaPosition = delta, phase = phase }; }

	// A touch that begins at the point, stays for the seconds given, and ends the frame after.
	static void Press(Vector2 at, float seconds)
	{
		Frame(At(at, new Vector2(0, 0), TouchPhase.Began));
		// The Began frame counts as the first, so "hold x 0.5" at 60 fps runs 1 Began, 29
		// Stationary and 1 Ended frame; a tap is just Began, then Ended.
		for (int i = 1; i < Math.Round(seconds / frameTime) && !Engine.quit; i++) Frame(At(at, new Vector2(0, 0), TouchPhase.Stationary));
		if (!Engine.quit) Frame(At(at, new Vector2(0, 0), TouchPhase.Ended));
	}

	static void Drag(Vector2 from, Vector2 by, float seconds)
	{
		// There is at least one step: a drag by (90, 0) over 0.5 s at 60 fps is 30 Moved frames of
		// (3, 0) each, between Began and Ended.
		int steps = Math.Max(1, (int)Math.Round(seconds / frameTime));
		Vector2 step = by * (1f / steps), at = from;
		Frame(At(at, new Vector2(0, 0), TouchPhase.Began));
		for (int i = 0; i < steps && !Engine.quit; i++) { at = at + step; Frame(At(at, step, TouchPhase.Moved)); }
		if (!Engine.quit) Frame(At(at, new Vector2(0, 0), TouchPhase.Ended));
	}

	/// <summary>
	/// Builds the slash path from the root, so a child named fire under GUI gives "GUI/fire".
	/// </summary>
	static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

	static GUITexture Find(string name)
	{
		foreach (GameObject g in Engine.objects)
		{
			string path = Path(g.transform);
			// Returns the first active GUITexture, in object order, whose path equals the name or
			// ends in "/" plus it, so "fire" also finds "GUI/fire".
			if (g.activeInHierarchy && g.guiTexture != null && (path == name || path.EndsWith("/" + name))) return g.guiTexture;
		}
		return null;
	}

	static void ShowScreen()
	{
		// Prints each active object's GUIText text and GUITexture texture name, or "none" where no
		// texture is set.
		foreach (GameObject g in Engine.objects.ToArray())
		{
			if (!g.activeInHierarchy) continue;
			if (g.guiText != null) Console.WriteLine("text " + Path(g.transform) + ": " + g.guiText.text);
			if (g.guiTexture != null) Console.WriteLine("texture " + Path(g.transform) + ": " + (g.guiTexture.texture == null ? "none" : g.guiTexture.texture.name));
		}
	}
}

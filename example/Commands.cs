/*
 * Reads console commands one line at a time and drives the host with them. Touches, keys and
 * clicks go to Host, then time advances by calling Host.Step once per simulated 1/60 s frame. Run
 * echoes each line and sends it through Execute. A CommandError becomes a "? " message and any
 * other exception goes to Debug.LogException, so a bad line never ends the input loop. The
 * fingersDown set tracks which fingers are pressed and not yet released, and each touch command
 * checks it before pressing or moving. tree and inspect write the live hierarchy and component
 * state to the same writer the host was given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

// The example's command language: one line drives the touches, keys and frames, or shows the world.
public class Commands {
	const float Frame = 1f / 60f;
	readonly TextWriter output;
	/// <summary>
	/// Fingers pressed through Down and not yet released through Up; this lets a command reject a
	/// second press or a release of an unpressed finger before Host sees it.
	/// </summary>
	readonly HashSet<int> fingersDown = new HashSet<int>();
	/// <summary>
	/// Makes sure the quit notice is printed only once, even though QuitCalled stays true for every
	/// later line.
	/// </summary>
	bool quitShown;

	public Commands(TextWriter output) {
		this.output = output;
		// Host writes to the same writer, so its output interleaves with the echoed commands in
		// order.
		Host.Output = output;
	}

	public void Run(string line) {
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#")) return;
		output.WriteLine("> " + line);
		// Splitting on null splits on any whitespace, and empty entries are dropped, so runs of
		// spaces or tabs count as one separator.
		string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		try {
			Execute(a[0].ToLowerInvariant(), a, line);
		} catch (CommandError e) {
			output.WriteLine("? " + e.Message);
		} catch (Exception e) {
			// A scene that fails to build: logged as the engine logs a script's exception, and the run goes on.
			Debug.LogException(e);
		}
		if (Host.QuitCalled && !quitShown) {
			quitShown = true;
			output.WriteLine("Application.Quit called");
		}
	}

	class CommandError : Exception {
		public CommandError(string message) : base(message) {}
	}

	void Execute(string command, string[] a, string line) {
		switch (command) {
		case "wait": {
			Args(a, 2, "wait S");
			float seconds = Number(a[1]);
			if (seconds < 0) throw new CommandError("S must not be negative");
			// Each frame is 1/60 s, so "wait 0.5" runs 30 steps; a wait too short to round up to
			// one frame runs none.
			Frames(Mathf.RoundToInt(seconds / Frame));
			break;
		}
		case "down": {
			int finger = Finger(a, "down F X Y | down F NAME");
			if (fingersDown.Contains(finger)) throw new CommandError("finger " + finger + " is already down");
			Vector2 p = Point(a, 2, "down F X Y | down F NAME");
			Down(finger, p);
			Frames(1);
			break;
		}
		case "move": {
			int finger = Finger(a, "move F X Y | move F NAME");
			NeedDown(finger);
			Host.FingerMove(finger, Point(a, 2, "move F X Y | move F NAME"));
			Frames(1);
			break;
		}
		case "up": {
			Args(a, 2, "up F");
			int finger = Finger(a, "up F");
			NeedDown(finger);
			Up(finger);
			Frames(1);
			break;
		}
		case "tap": {
			if (fingersDown.Contains(0)) throw new CommandError("finger 0 is already down");
			Vector2 p = Point(a, 1, "tap X Y | tap NAME");
			Down(0, p);
			// Finger 0 is held for round(0.1 × 60) = 6 frames before release.
			Frames(Mathf.RoundToInt(0.1f / Frame));
			Up(0);
			Frames(1);
			break;
		}
		case "drag": {
			Args(a, 7, "drag F X1 Y1 X2 Y2 S");
			int finger = Finger(a, "drag F X1 Y1 X2 Y2 S");
			if (fingersDown.Contains(finger)) throw new CommandError("finger " + finger + " is already down");
			Vector2 from = new Vector2(Number(a[2]), Number(a[3]));
			Vector2 to = new Vector2(Number(a[4]), Number(a[5]));
			float seconds = Number(a[6]);
			if (seconds < 0) throw new CommandError("S must not be negative");
			// Always at least one move. With S = 0.5 there are 30 moves, and the last is at t =
			// 30/30, so it lands exactly on X2 Y2. With S = 0 the finger jumps there in one move.
			// The whole drag takes steps + 2 frames.
			int steps = Mathf.Max(1, Mathf.RoundToInt(seconds / Frame));
			Down(finger, from);
			Frames(1);
			for (int i = 1; i <= steps; i++) {
				Host.FingerMove(finger, Vector2.Lerp(from, to, (float)i / steps));
				Frames(1);
			}
			Up(finger);
			Frames(1);
			break;
		}
		case "key": {
			Args(a, 2, "key escape");
			KeyCode key;
			if (!Enum.TryParse<KeyCode>(a[1], true, out key)) throw new CommandError("unknown key: " + a[1]);
			Host.KeyDown(key);
			Frames(1);
			break;
		}
		case "click":
			if (a.Length < 2) throw new CommandError("usage: click LABEL");
			// Everything after the first space is the label, so a label can contain spaces.
			Host.Click(line.Substring(line.IndexOf(' ') + 1).Trim());
			Frames(1);
			break;
		case "tree":
			Args(a, 1, "tree");
			foreach (GameObject go in Roots()) Tree(go, 0);
			break;
		case "inspect":
			if (a.Length < 2) throw new CommandError("usage: inspect NAME");
			Inspect(Named(Rest(line, 1)));
			break;
		default:
			throw new CommandError("unknown command: " + a[0] + " (wait, down, move, up, tap, drag, key, click, tree, inspect)");
		}
	}

	void Frames(int count) {
		// Stops stepping as soon as the game asks to quit, so a long wait or drag ends early.
		for (int i = 0; i < count && !Host.QuitCalled; i++) Host.Step();
	}

	void Down(int finger, Vector2 p) {
		Host.FingerDown(finger, p);
		fingersDown.Add(finger);
	}

	void Up(int finger) {
		Host.FingerUp(finger);
		fingersDown.Remove(finger);
	}

	void NeedDown(int finger) {
		if (!fingersDown.Contains(finger)) throw new CommandError("finger " + finger + " is not down");
	}

	static void Args(string[] a, int count, string usage) {
		if (a.Length != count) throw new CommandError("usage: " + usage);
	}

	static float Number(string s) {
		float f;
		if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) throw new CommandError("not a number: " + s);
		return f;
	}

	static int Finger(string[] a, string usage) {
		int f;
		if (a.Length < 2) throw new CommandError("usage: " + usage);
		// NumberStyles.None rejects a sign, so negatives fail to parse; together with the > 9
		// test, this limits fingers to 0–9.
		if (!int.TryParse(a[1], NumberStyles.None, CultureInfo.InvariantCulture, out f) || f > 9) throw new CommandError("not a finger (0-9): " + a[1]);
		return f;
	}

	static string Rest(string line, int skip) {
		string rest = line;
		// Each pass cuts at the next space or tab and trims what follows, so the rest of the line
		// keeps its inner spacing.
		for (int i = 0; i < skip; i++) rest = rest.Substring(rest.IndexOfAny(new[] { ' ', '\t' })).TrimStart();
		return rest;
	}

	// "X Y" screen pixels, or the name of an active object: its collider's centre, or its GUITexture's rect centre.
	static Vector2 Point(string[] a, int at, string usage) {
		if (a.Length <= at) throw new CommandError("usage: " + usage);
		float x, y;
		// Pixel coordinates only when exactly two numbers follow. "tap 3 4 5" or a single number
		// is treated as an object name instead.
		if (a.Length == at + 2
			&& float.TryParse(a[at], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			&& float.TryParse(a[at + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
			return new Vector2(x, y);
		// The remaining words are rejoined with single spaces, so a name typed with several spaces
		// between words becomes a name with one space.
		GameObject go = Named(string.Join(" ", a, at, a.Length - at));
		// A collider wins over a GUITexture. Its world bounds centre is projected through
		// Camera.main into screen pixels.
		if (go.collider != null) {
			Camera cam = Camera.main;
			if (cam == null) throw new CommandError("no main camera to place " + go.name);
			Vector3 s = cam.WorldToScreenPoint(go.collider.bounds.center);
			return new Vector2(s.x, s.y);
		}
		if (go.guiTexture != null) return go.guiTexture.GetScreenRect().center;
		throw new CommandError(go.name + " has no collider and no GUITexture");
	}

	static GameObject Named(string name) {
		GameObject go = GameObject.Find(name);
		if (go == null) throw new CommandError("no active object named " + name);
		return go;
	}

	static List<GameObject> Roots() {
		List<GameObject> roots = new List<GameObject>();
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject))) {
			if (go.transform.parent == null) roots.Add(go);
		}
		return roots;
	}

	void Tree(GameObject go, int depth) {
		string line = new string(' ', depth * 2) + go.name;
		if (go.tag != "Untagged") line += " #" + go.tag;
		if (go.layer != 0) line += " layer " + go.layer;
		List<string> names = new List<string>();
		foreach (Component c in go.GetComponents<Component>()) {
			if (c != null && !(c is Transform)) names.Add(c.GetType().Name);
		}
		if (names.Count > 0) line += "  (" + string.Join(", ", names) + ")";
		output.WriteLine(line);
		for (int i = 0; i < go.transform.childCount; i++) {
			GameObject child = go.transform.GetChild(i).gameObject;
			// Inactive children and their subtrees are left out.
			if (child.activeSelf) Tree(child, depth + 1);
		}
	}

	void Inspect(GameObject go) {
		output.WriteLine(go.name + (go.tag != "Untagged" ? " #" + go.tag : "") + " layer " + go.layer + (go.activeInHierarchy ? "" : " (inactive)"));
		foreach (Component c in go.GetComponents<Component>()) {
			if (c == null) continue;
			Type type = c.GetType();
			output.WriteLine("  " + type.Name);
			if (c is Transform) {
				Transform t = (Transform)c;
				output.WriteLine("    position = " + t.position + ", localPosition = " + t.localPosition + ", eulerAngles = " + t.eulerAngles + ", localScale = " + t.localScale);
				continue;
			}
			// Components from the engine's own assembly are shown with their properties; script
			// components are shown by their public fields only.
			bool engine = type.Assembly == typeof(Component).Assembly;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				// For a script component, this skips public fields inherited from engine base
				// classes.
				if (f.DeclaringType.Assembly == typeof(Component).Assembly && !engine) continue;
				output.WriteLine("    " + f.Name + " = " + Show(f.GetValue(c)));
			}
			if (!engine) continue;
			// The engine's components keep part of their state in properties (settable ones, and flags such as isPlaying).
			foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance)) {
				// Skips indexers, unreadable properties, read-only ones unless primitive (such as
				// isPlaying), matrices, and members declared on Component or Object.
				if (p.GetIndexParameters().Length > 0 || !p.CanRead || !(p.CanWrite || p.PropertyType.IsPrimitive) || p.PropertyType == typeof(Matrix4x4)
					|| p.DeclaringType == typeof(Component) || p.DeclaringType == typeof(UnityEngine.Object)) continue;
				string value;
				// Reflection wraps a getter's exception, so the inner exception's type name is
				// shown when there is one.
				try { value = Show(p.GetValue(c, null)); } catch (Exception e) { value = "(" + (e.InnerException ?? e).GetType().Name + ")"; }
				output.WriteLine("    " + p.Name + " = " + value);
			}
		}
	}

	static string Show(object value) {
		// Tested before the null check because a destroyed engine object is not a null reference
		// yet compares equal to null through Object's == operator, and it prints as "null". An
		// empty name trims to "(Type)".
		if (value is UnityEngine.Object) {
			UnityEngine.Object o = (UnityEngine.Object)value;
			return o == null ? "null" : (o.name + " (" + o.GetType().Name + ")").TrimStart();
		}
		if (value == null) return "null";
		// Must come before the IEnumerable test, since a string is enumerable and would otherwise
		// be listed character by character.
		if (value is string) return "\"" + value + "\"";
		if (value is float) return ((float)value).ToString("0.###", CultureInfo.InvariantCulture);
		if (value is IEnumerable) {
			List<string> items = new List<string>();
			int count = 0;
			foreach (object item in (IEnumerable)value) {
				// Counts every item but formats only the first 8, so 10 items print as "[10] "
				// followed by eight values and ", ...".
				if (count++ < 8) items.Add(Show(item));
			}
			return "[" + count + "] " + string.Join(", ", items) + (count > 8 ? ", ..." : "");
		}
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}
}

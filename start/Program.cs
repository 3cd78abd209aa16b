// The program's start: seeds the online service stand-in from the shipped data, registers the
// scenes and prefabs that the code loads by name, loads the first scene, then reads commands from
// the script file named on the command line, else from standard input, one a line (# starts a
// comment). What a player would do is typed: see README.md, "Start".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using CodeStage.AntiCheat.Detectors;
using PlayerIOClient;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		Boot();
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		for (string line; (line = input.ReadLine()) != null;)
		{
			if (args.Length > 0 && line.Trim().Length > 0) Console.WriteLine("> " + line);
			if (!Run(line)) break;
		}
		EngineHost.Quit();
		return 0;
	}

	/// <summary>Seeds the service, registers every scene and prefab, and loads the first scene.</summary>
	public static void Boot()
	{
		Seed.All();
		MenuScene.Register();
		BattleScenes.Register();
		OtherScenes.Register();
		TestScenes.Register();
		EffectScenes.Register();
		OldMenuScene.Register();
		EngineHost.LoadScene(OtherScenes.FirstScene);
	}

	// Words each command needs, its name included.
	static readonly Dictionary<string, int> Needs = new Dictionary<string, int>
	{
		{ "tick", 1 }, { "set", 4 }, { "call", 3 }, { "click", 2 }, { "tap", 3 }, { "drag", 5 }, { "server", 2 }, { "scene", 2 }, { "show", 1 }, { "quit", 1 },
		{ "db", 5 }, { "disconnect", 1 }, { "cheat", 2 }, { "key", 2 }
	};

	/// <summary>Runs one command line; false once the program should end (quit, or the game quit).</summary>
	public static bool Run(string line)
	{
		List<string> w = Words(line);
		if (w.Count == 0) return true;
		try
		{
			if (!Needs.TryGetValue(w[0], out int need)) throw new CommandError("Unknown command: " + w[0]);
			if (w.Count < need) throw new CommandError("Missing arguments: " + line.Trim());
			switch (w[0])
			{
				case "tick": Frames(w.Count > 1 ? (int)Convert(w[1], typeof(int)) : 1); break;
				case "set": Set(Find(w[1]), w[2], string.Join(" ", w.Skip(3))); break;
				case "call": Call(Find(w[1]), w[2], w.Count > 3 ? string.Join(" ", w.Skip(3)) : null); break;
				case "click": Click(Find(w[1])); break;
				case "tap": Tap(new Vector2((float)Convert(w[1], typeof(float)), (float)Convert(w[2], typeof(float)))); break;
				case "drag": Drag(new Vector2((float)Convert(w[1], typeof(float)), (float)Convert(w[2], typeof(float))), new Vector2((float)Convert(w[3], typeof(float)), (float)Convert(w[4], typeof(float)))); break;
				// "server @ROOM TYPE ...": only that room's server (a room id or room type) sends it.
				case "server" when w[1].StartsWith("@"):
					if (w.Count < 3) throw new CommandError("Missing arguments: " + line.Trim());
					Connection.DeliverTo(w[1].Substring(1), Message.Create(w[2], w.Skip(3).Select(Argument).ToArray()));
					break;
				case "server": Connection.Deliver(w[1], w.Skip(2).Select(Argument).ToArray()); break;
				// The game server's own side: "db TABLE KEY PATH VALUE" writes its database (PATH "." the whole record), "disconnect" ends the open connections.
				case "db": Db(w[1], w[2], w[3], string.Join(" ", w.Skip(4))); break;
				case "disconnect": foreach (Connection c in Connection.Open.ToArray()) c.Close("Disconnected by server"); break;
				// "cheat obscured|speed|injection": that anti-cheat detector reports a cheat.
				case "cheat": Cheat(w[1]); break;
				case "key": Key((KeyCode)Convert(w[1], typeof(KeyCode))); break;
				case "scene": EngineHost.LoadScene(string.Join(" ", w.Skip(1))); break;
				case "show": Show(w.Count > 1 ? new[] { Find(w[1]) } : EngineHost.AllRootObjects); break;
				case "quit": return false;
			}
		}
		catch (CommandError e) { Console.WriteLine("Error: " + e.Message); }
		// Thrown by game code that the command ran (as the engine, printed, and the game goes on).
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		catch (Exception e) { Debug.LogException(e); }
		return !EngineHost.QuitRequested;
	}

	/// <summary>A mistake in a typed command.</summary>
	public class CommandError : Exception
	{
		public CommandError(string message) : base(message) { }
	}

	/// <summary>Runs n frames, each ending with the end of the frame's input (EngineHost.Step).</summary>
	public static void Frames(int n)
	{
		for (int i = 0; i < n && !EngineHost.QuitRequested; i++)
			EngineHost.Step();
	}

	// A tap: pressed for one frame, released the next; EasyTouch reports it as the finger lifts.
	static void Tap(Vector2 point)
	{
		Input.Tap(point);
		Frames(1);
		EasyTouch.RaiseSimpleTap(point);
		Frames(1);
	}

	// A key (the phone's back key is Escape): pressed for one frame, released the next.
	static void Key(KeyCode key)
	{
		Input.SetKey(key, true);
		Frames(1);
		Input.SetKey(key, false);
	}

	// A drag: pressed at one point for a frame, moved to the other the next, released there the next.
	static void Drag(Vector2 from, Vector2 to)
	{
		Input.SetMouse(from, true);
		Input.SetTouches(new Touch { position = from, phase = TouchPhase.Began });
		Frames(1);
		Input.SetMouse(to, true);
		Input.SetTouches(new Touch { position = to, deltaPosition = to - from, phase = TouchPhase.Moved });
		Frames(1);
		Input.SetMouse(to, false);
		Input.SetTouches(new Touch { position = to, phase = TouchPhase.Ended });
		Frames(1);
	}

	// ---- objects and members by name ----

	/// <summary>A GameObject by path: a root object's name, then child names (inactive ones too).</summary>
	// A path segment may end in [n] to take the n-th (from 0) of children with the same name.
	public static GameObject Find(string path)
	{
		IEnumerable<Transform> level = EngineHost.AllRootObjects.Select(g => g.transform);
		Transform found = null;
		foreach (string part in path.Trim('/').Split('/'))
		{
			System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(part, @"^(.*?)(?:\[(\d+)\])?$");
			found = level.Where(t => t.name == m.Groups[1].Value).ElementAtOrDefault(m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0);
			if (found == null) throw new CommandError("No object at " + path);
			level = found.Cast<Transform>().ToList();
		}
		return found.gameObject;
	}

	static Component[] Components(GameObject go) => go.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == go).ToArray();

	// "Component.member": the object's component of that type name (or a base type's name) and the member name;
	// "Component[n].member" takes the n-th (from 0) of the object's components of that type.
	static (Component, string) Member(GameObject go, string spec)
	{
		int dot = spec.LastIndexOf('.');
		if (dot < 0) throw new CommandError("Write Component.member, not " + spec);
		string type = spec.Substring(0, dot);
		System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(type, @"^(.*?)(?:\[(\d+)\])?$");
		int skip = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0;
		foreach (Component c in Components(go))
			for (Type t = c.GetType(); t != null; t = t.BaseType)
				if (t.Name == m.Groups[1].Value)
				{
					if (skip-- == 0) return (c, spec.Substring(dot + 1));
					break;
				}
		throw new CommandError(go.name + " has no " + type);
	}

	static void Set(GameObject go, string spec, string value)
	{
		(Component c, string name) = Member(go, spec);
		PropertyInfo p = c.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
		if (p != null && p.CanWrite)
		{
			p.SetValue(c, Convert(value, p.PropertyType));
			return;
		}
		for (Type t = c.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (f == null) continue;
			f.SetValue(c, Convert(value, f.FieldType));
			return;
		}
		throw new CommandError(spec + " is no settable field or property");
	}

	static void Call(GameObject go, string spec, string arg)
	{
		(Component c, string name) = Member(go, spec);
		int count = arg == null ? 0 : 1;
		foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
		{
			if (m.Name != name || m.GetParameters().Length != count) continue;
			object[] args = count == 0 ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
			object result = m.Invoke(m.IsStatic ? null : c, args);
			// An array prints its elements.
			if (m.ReturnType != typeof(void)) Console.WriteLine("= " + (result is Array a ? string.Join(", ", a.Cast<object>()) : result ?? "null"));
			return;
		}
		throw new CommandError(spec + " has no public method taking " + count + " argument(s)");
	}

	static void Click(GameObject go)
	{
		Button b = go.GetComponent<Button>() ?? throw new CommandError(go.name + " has no Button");
		if (!go.activeInHierarchy || !b.enabled || !b.interactable) Console.WriteLine(go.name + " can't be clicked now (inactive or not interactable)");
		else b.onClick.Invoke();
	}

	/// <summary>Text typed for a member: string, number, bool or enum value, read as written.</summary>
	public static object Convert(string text, Type type)
	{
		if (type == typeof(string) || type == typeof(object)) return text;
		try
		{
			if (type.IsEnum) return Enum.Parse(type, text, true);
			return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
		{
			throw new CommandError("Can't read \"" + text + "\" as " + type.Name);
		}
	}

	// A server message argument: an int, a number with a point (1.5) as a float, true/false, else a string.
	static object Argument(string text)
	{
		if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
		if (text.Contains('.') && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
		if (text == "true" || text == "false") return text == "true";
		return text;
	}

	// What the game server writes to its database (its replies reload it): sets the value at PATH
	// (property names joined by '.') of the stored object KEY in TABLE. VALUE is JSON for an array or
	// object (stored as the shipped data is, through DataGenerator), a date-time 2030-01-31T12:00:00Z,
	// else read as a server argument.
	static void Db(string table, string key, string path, string value)
	{
		object v = value.StartsWith('[') || value.StartsWith('{') ? new DataGenerator().TraverseObject(LitJson.JsonMapper.ToObject("{\"v\":" + value + "}")).GetValue("v")
			: DateTime.TryParseExact(value, "yyyy-MM-dd'T'HH:mm:ssK", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out DateTime date) ? date
			: Argument(value);
		// PATH "." is the whole record: VALUE, a JSON object, is stored under KEY (a new player's record).
		if (path == ".")
		{
			BigDB.Seed(table, key, (DatabaseObject)v);
			return;
		}
		if (!BigDB.Tables.TryGetValue(table, out Dictionary<string, DatabaseObject> objects) || !objects.TryGetValue(key, out DatabaseObject obj))
			throw new CommandError("No stored object " + key + " in " + table);
		string[] names = path.Split('.');
		for (int i = 0; i < names.Length - 1; i++)
			obj = obj.GetObject(names[i]) ?? throw new CommandError("No object at " + path);
		string name = names[^1];
		switch (v)
		{
			case int n: obj.Set(name, n); break;
			case float x: obj.Set(name, x); break;
			case bool b: obj.Set(name, b); break;
			case DateTime d: obj.Set(name, d); break;
			case DatabaseArray a: obj.Set(name, a); break;
			case DatabaseObject o: obj.Set(name, o); break;
			default: obj.Set(name, (string)v); break;
		}
	}

	// The named anti-cheat detector reports a cheat, as when it catches one.
	static void Cheat(string detector)
	{
		switch (detector)
		{
			case "obscured": ObscuredCheatingDetector.ReportCheat(); break;
			case "speed": SpeedHackDetector.ReportCheat(); break;
			case "injection": InjectionDetector.ReportCheat(); break;
			default: throw new CommandError("No detector " + detector + " (obscured, speed, injection)");
		}
	}

	// The words of a line: split at spaces, "..." keeps spaces (and may be empty), a word starting with # ends the line.
	static List<string> Words(string line)
	{
		List<string> words = new List<string>();
		for (int i = 0; i < line.Length;)
		{
			if (char.IsWhiteSpace(line[i])) { i++; continue; }
			if (line[i] == '#') break;
			StringBuilder word = new StringBuilder();
			if (line[i] == '"')
			{
				for (i++; i < line.Length && line[i] != '"'; i++) word.Append(line[i]);
				i++;
			}
			else
				for (; i < line.Length && !char.IsWhiteSpace(line[i]); i++) word.Append(line[i]);
			words.Add(word.ToString());
		}
		return words;
	}

	// ---- show ----

	static void Show(IEnumerable<GameObject> roots)
	{
		foreach (GameObject go in roots) Show(go, 0);
	}

	static void Show(GameObject go, int depth)
	{
		if (!go.activeInHierarchy && depth > 0) return;
		StringBuilder sb = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
		if (!go.activeInHierarchy) sb.Append(" (inactive)");
		Component[] comps = Components(go).Where(c => !(c is Transform)).ToArray();
		if (comps.Length > 0) sb.Append(" [").Append(string.Join(", ", comps.Select(c => c.GetType().Name))).Append(']');
		foreach (Component c in comps)
		{
			if (c is Text text) sb.Append(" text=").Append(Quote(text.text));
			else if (c is InputField input) sb.Append(" input=").Append(Quote(input.text));
			else if (c is Toggle toggle) sb.Append(" isOn=").Append(toggle.isOn ? "true" : "false");
		}
		Console.WriteLine(sb);
		foreach (Transform child in go.transform) Show(child.gameObject, depth + 1);
	}

	static string Quote(string s) => "\"" + (s ?? "").Replace("\n", "\\n") + "\"";
}

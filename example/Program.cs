// The host's part: builds the scenes that the engine would load, runs the frame loop and passes
// on a person's input, read as typed lines (the commands are listed in README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Main feeds each stdin line to Run. Run sends output to the chosen writer, and Execute dispatches
/// on the first word.
/// </summary>
public static class Commands
{
	/// <summary>
	/// Maps each "scene" argument to its builder. An unknown name throws KeyNotFoundException,
	/// which Run reports.
	/// </summary>
	static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> {
		{ "intro", IntroScene.Build }, { "shop", ShopScene.Build }, { "battle", BattleScene.Build } };
	/// <summary>
	/// Set both by the "scene" command and by the engine's LevelLoaded callback, so Show reports
	/// scenes loaded from game code too.
	/// </summary>
	static string level = "";
	/// <summary>
	/// A single-finger state: touching while down, lifting when an Ended is due, and moved when a
	/// Moved with touchDelta is due on the next frame.
	/// </summary>
	static bool touching, lifting, moved;
	static Vector2 touchPos, touchDelta;
	static TextWriter output = Console.Out;

	public static void Main()
	{
		// Uses GAME_SAVE when set, otherwise a "save" folder next to the program.
		string save = Environment.GetEnvironmentVariable("GAME_SAVE") ?? Path.Combine(AppContext.BaseDirectory, "save");
		Init(save);
		string line;
		while ((line = Console.ReadLine()) != null)
			Run(line, Console.Out);
	}

	/// <summary>Points the engine at a save folder and the bundled data files.</summary>
	public static void Init(string saveFolder)
	{
		Directory.CreateDirectory(saveFolder);
		EngineHost.SetDataFolder(saveFolder, Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
		EngineHost.LevelLoaded = name => level = name;
		level = "";
		touching = lifting = false;
	}

	public static void Run(string line, TextWriter output)
	{
		// Console output and errors are redirected to the same writer, so engine and game prints
		// land there too. The finally block restores both even after an exception.
		Commands.output = output;
		TextWriter console = Console.Out, errors = Console.Error;
		Console.SetOut(output);
		Console.SetError(output);
		try {
			Execute(line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
		} catch (Exception e) {
			// Reflection calls in Control and CallWithArguments wrap errors in
			// TargetInvocationException, so one level is unwrapped to show the game's own message.
			output.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
		} finally {
			Console.SetOut(console);
			Console.SetError(errors);
		}
	}

	static void Execute(string[] a)
	{
		// Blank lines and lines starting with "#" are skipped.
		if (a.Length == 0 || a[0].StartsWith("#"))
			return;
		int number;
		switch (a[0]) {
		case "scene":
			// Resets the engine and clears the finger before the new scene is built.
			EngineHost.Reset();
			touching = lifting = false;
			EngineHost.SetTouches();
			level = a[1];
			EngineHost.LoadScene(scenes[a[1]]);
			break;
		case "frames":
			int n = int.Parse(a[1]);
			// The frame length defaults to 1/30 s and is parsed with the invariant culture, so
			// "0.05" always reads as 0.05.
			float dt = a.Length > 2 ? float.Parse(a[2], System.Globalization.CultureInfo.InvariantCulture) : 1f / 30f;
			for (int i = 0; i < n; i++)
				Frame(dt);
			break;
		case "tap": case "press": case "release":
			// Turns the command into the method name, for example "tap" into "Tap".
			Control(Find(a[1]), char.ToUpper(a[0][0]) + a[0].Substring(1));
			break;
		case "touch":
			Vector2 p = new Vector2(float.Parse(a[1]), float.Parse(a[2]));
			// The first touch reports Began at once. Later ones store the change for the next
			// frame: touch 10 10 then touch 15 10 gives touchDelta (5, 0).
			touchDelta = touching ? p - touchPos : Vector2.zero;
			moved = touching;
			touchPos = p;
			if (!touching)
				EngineHost.SetTouches(new Touch(0, p, TouchPhase.Began));
			touching = true;
			lifting = false;
			break;
		case "lift":
			// A lift without a touch does nothing. Otherwise the Ended phase is sent by the next
			// Frame.
			lifting = touching;
			break;
		case "mouse":
			// The second flag is true only for "down", the third is false only for "up", and the
			// last is true only for "up".
			EngineHost.SetMouse(new Vector3(float.Parse(a[1]), float.Parse(a[2]), 0), a[3] == "down", a[3] != "up", a[3] == "up");
			break;
		case "send":
			GameObject target = Find(a[1]);
			// Three words send no argument, four send one (an int if it parses, else a string),
			// and five or more go through CallWithArguments.
			if (a.Length < 4)
				target.SendMessage(a[2]);
			else if (a.Length > 4)
				CallWithArguments(target, a[2], a.Skip(3).ToArray());
			else if (int.TryParse(a[3], out number))
				target.SendMessage(a[2], number);
			else
				target.SendMessage(a[2], a[3]);
			break;
		case "hit":
			// Sends OnCollisionEnter to the first object, with a Collision built from the second.
			Find(a[1]).SendMessage("OnCollisionEnter", new Collision(Find(a[2])));
			break;
		case "show":
			Show();
			break;
		case "inspect":
			Inspect(Find(a[1]));
			break;
		case "pref":
			// A bare number is stored as an int. A quoted value is stored as a string with the
			// quotes trimmed, so pref Name "500" saves the text 500.
			if (int.TryParse(a[2], out number) && !a[2].StartsWith("\""))
				PlayerPrefs.SetInt(a[1], number);
			else
				PlayerPrefs.SetString(a[1], a[2].Trim('"'));
			break;
		case "prefs":
			foreach (KeyValuePair<string, string> pref in EngineHost.Prefs)
				output.WriteLine(pref.Key + " = " + pref.Value);
			break;
		default:
			output.WriteLine("unknown command: " + a[0]);
			break;
		}
	}

	/// <summary>One frame, with the finger's phase as the engine would report it.</summary>
	static void Frame(float dt)
	{
		// Ended takes precedence over Moved. After the step, a held finger turns Stationary and a
		// lifted one reports no touches, so each phase lasts one step.
		if (lifting) {
			EngineHost.SetTouches(new Touch(0, touchPos, TouchPhase.Ended));
			touching = lifting = false;
		} else if (moved) {
			Touch t = new Touch(0, touchPos, TouchPhase.Moved);
			t.deltaPosition = touchDelta;
			EngineHost.SetTouches(t);
			moved = false;
		}
		EngineHost.Step(dt);
		if (touching)
			EngineHost.SetTouches(new Touch(0, touchPos, TouchPhase.Stationary));
		else
			EngineHost.SetTouches();
	}

	/// <summary>The active object at PATH; PATH#N is the N-th of several with that path (items of a list).</summary>
	static GameObject Find(string path)
	{
		// A "#" at the very start, or one followed by something other than a number, leaves the
		// whole path as given with n = 1. "List/Item#3" becomes the third active match of
		// "List/Item".
		int hash = path.LastIndexOf('#'), n;
		if (hash < 1 || !int.TryParse(path.Substring(hash + 1), out n))
			n = 1;
		else
			path = path.Substring(0, hash);
		// GameObject.Find is tried only for the first match. Otherwise active scene objects are
		// scanned for an exact path or one ending in "/" plus the path.
		GameObject go = n == 1 ? GameObject.Find(path) : null;
		if (go == null)
			go = EngineHost.SceneObjects.Where(o => o.activeInHierarchy && (EngineHost.PathOf(o) == path || EngineHost.PathOf(o).EndsWith("/" + path))).Skip(n - 1).FirstOrDefault();
		if (go == null)
			throw new ArgumentException("no active object " + path);
		return go;
	}

	/// <summary>A call with several arguments, as another script makes it (SendMessage takes one).</summary>
	static void CallWithArguments(GameObject go, string method, string[] args)
	{
		// Every component with a method of that name and argument count is called, not just the
		// first. Each word is converted to the parameter's type with the invariant culture.
		bool called = false;
		foreach (Component c in go.GetComponents<Component>()) {
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && m.GetParameters().Length == args.Length) {
				m.Invoke(c, m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray());
				called = true;
			}
		}
		if (!called)
			throw new ArgumentException("no " + method + " with " + args.Length + " arguments on " + EngineHost.PathOf(go));
	}

	/// <summary>Presses, releases or taps the EZ GUI control on the object.</summary>
	static void Control(GameObject go, string action)
	{
		foreach (Component c in go.GetComponents<Component>()) {
			MethodInfo m = c.GetType().GetMethod(action, Type.EmptyTypes);
			// Components from this assembly are skipped, so the game's own control handles the
			// action. GetMethod with Type.EmptyTypes finds only a public parameterless method, and
			// only the first match is invoked.
			if (m != null && c.GetType().Assembly != typeof(Commands).Assembly) {
				m.Invoke(c, null);
				return;
			}
		}
		throw new ArgumentException(EngineHost.PathOf(go) + " is no control");
	}

	static void Show()
	{
		output.WriteLine("level: " + level);
		// ToList takes a snapshot first, so reading the objects cannot disturb the enumeration.
		foreach (GameObject go in EngineHost.SceneObjects.Where(o => o.activeInHierarchy).ToList()) {
			SpriteText text = go.GetComponent<SpriteText>();
			if (text != null)
				output.WriteLine(EngineHost.PathOf(go) + ": " + text.Text);
			UIButton button = go.GetComponent<UIButton>();
			if (button != null)
				output.WriteLine(EngineHost.PathOf(go) + ": " + button.controlState + (button.IsHidden ? " hidden" : ""));
		}
	}

	static void Inspect(GameObject go)
	{
		output.WriteLine("position = " + go.transform.position + ", rotation = " + go.transform.eulerAngles);
		foreach (Component c in go.GetComponents<Component>()) {
			// Lists fields of game components only, from the PlayMovie assembly. It walks up base
			// types while they stay in that assembly, and DeclaredOnly prints each field once.
			if (c.GetType().Assembly != typeof(PlayMovie).Assembly)
				continue;
			output.WriteLine("[" + c.GetType().Name + "]");
			for (Type t = c.GetType(); t != null && t.Assembly == typeof(PlayMovie).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					output.WriteLine(f.Name + " = " + Format(f.GetValue(c)));
		}
	}

	static string Format(object value)
	{
		// Unity's bool conversion is false for a destroyed object, so such an object prints as
		// "null".
		if (value is UnityEngine.Object)
			return (UnityEngine.Object)value ? ((UnityEngine.Object)value).name : "null";
		if (value is string || value == null)
			return value == null ? "null" : "\"" + value + "\"";
		if (value is IEnumerable)
			return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Format)) + "]";
		return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
	}
}

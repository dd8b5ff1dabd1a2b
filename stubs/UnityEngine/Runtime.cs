// Part of the stand-in for the Unity 4 engine: Time, Input, Screen, Application, PlayerPrefs, Resources, Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Scene.deltaTime; } }
		public static int frameCount { get { return Scene.frameCount; } }
		public static float timeScale = 1f;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			this.fingerId = fingerId; this.position = position; this.phase = phase;
			deltaPosition = Vector2.zero;
		}
	}

	public static class Input
	{
		internal static Touch[] touchList = new Touch[0];
		internal static Vector3 mouse;
		internal static bool mouseDown, mouseHeld, mouseUp;

		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Only button 0 is ever reported down here, so buttons 1 and 2 always give false, unlike
		/// Unity, which also tracks the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButton(int button) { return button == 0 && (mouseHeld || mouseDown); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 960 by 640 screen, where Unity reports the size of the actual display or window.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

	public static class Application
	{
		internal static string dataPath = Path.Combine(AppContext.BaseDirectory, "save");
		internal static string streamingPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

		/// <summary>
		/// Always LinuxPlayer, where Unity reports the platform actually running.
		/// persistentDataPath is likewise a save folder beside the program rather than Unity's
		/// per-platform location.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string persistentDataPath { get { return dataPath; } }
		public static string streamingAssetsPath { get { return streamingPath; } }

		public static void LoadLevel(string name)
		{
			Console.WriteLine("[level] " + name);
			EngineHost.LevelLoaded?.Invoke(name);
		}
	}

	// Saved in <persistentDataPath>/PlayerPrefs.txt, one "key<TAB>type<TAB>value" line each (int or string), written on each change.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Load()
		{
			prefs.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (var line in File.ReadAllLines(FilePath))
			{
				var p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[0]), v = Unescape(p[2]);
				if (p[1] == "int") prefs[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else prefs[key] = v;
			}
		}
		static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in prefs)
			{
				string type = kv.Value is int ? "int" : "string";
				string v = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(v)).Append('\n');
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, sb.ToString());
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		internal static IEnumerable<KeyValuePair<string, string>> All()
		{
			foreach (var kv in prefs)
				yield return new KeyValuePair<string, string>(kv.Key, Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
		}

		static void Set(string key, object value) { prefs[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { object v; return prefs.TryGetValue(key, out v) && v is int i ? i : 0; }
		public static string GetString(string key) { object v; return prefs.TryGetValue(key, out v) && v is string s ? s : ""; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
		public static Object Load(string path)
		{
			Object o;
			return registry.TryGetValue(path, out o) && o ? o : null;
		}
		// Nothing is loaded beyond the registry, so there is nothing to unload.
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class AsyncOperation : YieldInstruction { }

	// Log goes to standard output as is; warnings and errors to standard error.
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
		public static void LogException(Exception e) { Console.Error.WriteLine(e); }
	}
}

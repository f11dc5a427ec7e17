// Stand-in for the engine's static services (UnityEngine Time, Input, Screen, Application, Resources, Debug, PlayerPrefs, settings).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// Read-only in this stub and taken from the engine's fixed step, where Unity also lets
		/// code set fixedDeltaTime.
		/// </summary>
		public static float fixedDeltaTime { get { return Engine.FixedStep; } }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public enum KeyCode { None, Escape, LeftControl, RightControl, Minus, Plus, Equals }

	// The device's input, set by the host as a player would give it.
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3];

		static Input() { Engine.Resetting += Clear; }

		static void Clear()
		{
			held.Clear(); down.Clear(); buttons.Clear(); buttonsDown.Clear(); axes.Clear();
			Array.Clear(mouseHeld, 0, 3); Array.Clear(mouseDown, 0, 3);
			mousePosition = Vector3.zero; acceleration = Vector3.zero;
		}

		// A key, button or mouse button counts as pressed in the frame after it went down.
		internal static void EndFrame() { down.Clear(); buttonsDown.Clear(); Array.Clear(mouseDown, 0, 3); }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
		/// <summary>
		/// An axis that was never set reads 0 here, where Unity throws an ArgumentException for an
		/// axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration { get; private set; }

		public static void SetKey(KeyCode key, bool isHeld)
		{
			if (isHeld && held.Add(key)) down.Add(key);
			if (!isHeld) held.Remove(key);
		}
		public static void SetButton(string buttonName, bool isHeld) { if (isHeld && buttons.Add(buttonName)) buttonsDown.Add(buttonName); if (!isHeld) buttons.Remove(buttonName); }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void SetMouseButton(int button, bool isHeld)
		{
			if (isHeld && !mouseHeld[button]) mouseDown[button] = true;
			mouseHeld[button] = isHeld;
		}
		public static void SetMousePosition(Vector3 position) { mousePosition = position; }
		public static void SetAcceleration(Vector3 value) { acceleration = value; }
	}

	public static class Screen
	{
		static Screen() { Engine.Resetting += () => SetResolution(480, 800, true); }
		public static int width { get; private set; } = 480;
		public static int height { get; private set; } = 800;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		/// <summary>
		/// The fullscreen argument is ignored here, unlike Unity, which also sets the full-screen
		/// mode.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class iPhoneSettings
	{
		public static bool screenCanDarken { get; set; } = true;
	}

	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	public static class QualitySettings
	{
		public static QualityLevel currentLevel { get; set; } = QualityLevel.Fantastic;
	}

	public enum ThreadPriority { Low, BelowNormal, Normal, High }

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.RequestLoad(name, false); }
		public static void LoadLevel(int index) { Engine.RequestLoad(Engine.BuildOrder[index], false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Engine.RequestLoad(levelName, true); }

		public static int loadedLevel { get { return Array.IndexOf(Engine.BuildOrder, loadedLevelName); } }
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isEditor { get { return Engine.IsEditor; } }
		/// <summary>
		/// Always true here, where in Unity it is false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

		// There is no browser or OS here: what was asked is recorded for the host to read.
		public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); }
		public static void Quit()
		{
			Engine.QuitRequested = true;
			Engine.SendToAll("OnApplicationQuit", new object[0]);
			PlayerPrefs.Save();
		}
	}

	public static class Resources
	{
		// What the host registered under that path; missing art is a blank placeholder named after the path.
		public static Object Load(string path) { return Load(path, typeof(GameObject)); }

		/// <summary>
		/// A path with no asset gives a placeholder here (a new Material, or a prefab named after
		/// the path), and it is cached for later loads, where Unity returns null.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			Object found;
			if (Engine.Assets.TryGetValue(path, out found) && type.IsInstanceOfType(found)) return found;
			if (type == typeof(Material)) found = new Material(path);
			else found = Engine.Prefab(path);
			Engine.Assets[path] = found;
			return found;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		/// <summary>
		/// The context object is dropped, where Unity uses it to point at that object in the
		/// editor.
		/// </summary>
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	// Values kept in one plain file (PLAYERPREFS_FILE, default playerprefs.txt), so they survive a restart.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static PlayerPrefs() { Engine.Resetting += () => values = null; }

		static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				return values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length) { i++; b.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]); }
				else b.Append(s[i]);
			}
			return b.ToString();
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = value; }

		/// <summary>
		/// Every value is kept as text, so a key set by SetString or SetFloat still reads back here
		/// when its text parses as an integer, where Unity keeps each key's type and returns the
		/// default.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0)
		{
			string s; int v;
			return Values.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string s; float v;
			return Values.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			string s;
			return Values.TryGetValue(key, out s) ? s : defaultValue;
		}

		public static void Save()
		{
			if (values == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in values) lines.Add(Escape(kv.Key) + "\t" + Escape(kv.Value));
			File.WriteAllLines(FilePath, lines);
		}
	}
}

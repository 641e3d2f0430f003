// Stand-in for Unity's services (UnityEngine): Time, Input, PlayerPrefs, SystemInfo, QualitySettings, Application, Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Static engine services driven by the internal Reset and Frame calls; logging, level loading
	/// and quitting are only recorded.
	/// </summary>
	public static class Time
	{
		internal static double now;
		internal static int frameCount;
		public static float timeScale = 1;
		public static float deltaTime { get; private set; }
		public static float time => (float)now;
		internal static void Reset() { now = 0; frameCount = 0; timeScale = 1; deltaTime = 0; }
		/// <summary>
		/// Each frame lasts a fixed 0.02 seconds scaled by timeScale, unlike Unity's measured frame
		/// time.
		/// </summary>
		internal static void Frame() { frameCount++; deltaTime = 0.02f * timeScale; now += deltaTime; }
	}

	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), last = new HashSet<string>(), now = new HashSet<string>();
		static bool mouse, mouseLast, mouseNow;
		static Vector3 pointer;
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static Vector3 mousePosition => pointer;

		public static void SetKey(string key, bool down)
		{
			if (key == null) held.Clear();
			else if (down) held.Add(key);
			else held.Remove(key);
		}
		public static void SetMouse(bool down, float x, float y) { mouse = down; pointer = new Vector3(x, y, 0); }
		public static void SetTouches(params Touch[] t) => touches = t;
		internal static void Reset() { held.Clear(); now.Clear(); last.Clear(); mouse = mouseNow = mouseLast = false; touches = new Touch[0]; }
		internal static void Frame() { last = now; now = new HashSet<string>(held); mouseLast = mouseNow; mouseNow = mouse; }

		public static bool GetKey(string key) => now.Contains(key);
		public static bool GetKeyDown(string key) => now.Contains(key) && !last.Contains(key);
		public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLowerInvariant());
		/// <summary>
		/// The button argument is ignored, so every mouse button shares one state.
		/// </summary>
		public static bool GetMouseButton(int button) => mouseNow;
		public static bool GetMouseButtonDown(int button) => mouseNow && !mouseLast;
		public static bool GetMouseButtonUp(int button) => !mouseNow && mouseLast;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		public static void Load(string path)
		{
			file = path;
			values = path != null && File.Exists(path)
				? File.ReadAllLines(path).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
				: new Dictionary<string, string>();
		}
		static void Set(string key, string value)
		{
			values[key] = value;
			if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
		static float Get(string key) => values.TryGetValue(key, out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : 0;

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key) => (int)Get(key);
		public static float GetFloat(string key) => Get(key);
		public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
		public static IEnumerable<string> Lines => values.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value);
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get; set; }
		public static int graphicsMemorySize { get; set; }
		public static int processorCount { get; set; }
		public static bool supportsImageEffects { get; set; }
		internal static void Reset()
		{
			systemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
			graphicsMemorySize = 0;
			processorCount = Environment.ProcessorCount;
			supportsImageEffects = true;
		}
	}

	public static class QualitySettings
	{
		static int level;
		public static void SetQualityLevel(int index) => level = index;
		public static int GetQualityLevel() => level;
	}

	public static class Application
	{
		public static string loadedLevelName { get; set; }
		public static string requestedLevel { get; private set; }
		public static bool quitRequested { get; private set; }
		internal static void Reset() { requestedLevel = null; quitRequested = false; }
		public static void LoadLevel(string name) { Debug.Log("Application.LoadLevel " + name); requestedLevel = name; }
		/// <summary>
		/// Only logs and sets a flag; it does not end the process as Unity's Quit does in a built
		/// player.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); quitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) => Write(message?.ToString());
		public static void LogError(object message) => Write("Error: " + message);
		static void Write(string line) { Engine.Logs.Add(line); Console.WriteLine(line); }
	}
}

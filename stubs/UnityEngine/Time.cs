// Stand-in for the Unity engine: Time, Input, Debug, Application and SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		// Fixed so that runs repeat.
		public const float fixedFrameTime = 1f / 30f;
		public static int frameCount { get; private set; }
		public static float deltaTime { get { return fixedFrameTime; } }
		public static float time { get { return frameCount * fixedFrameTime; } }
		public static float realtimeSinceStartup { get { return time; } }
		internal static void Advance() { frameCount++; }
		internal static void Reset() { frameCount = 0; }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		private static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
		internal static void Press(KeyCode key) { _pressed.Add(key); }
		internal static void BeginFrame() { _down.UnionWith(_pressed); _pressed.Clear(); }
		internal static void EndFrame() { _down.Clear(); }
		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	public static class Application
	{
		private static string _persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

		// The setter is the stand-in's own: the host chooses the folder.
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(_persistentDataPath); return _persistentDataPath; }
			set { _persistentDataPath = value; PlayerPrefs.Clear(); }
		}
	}
}

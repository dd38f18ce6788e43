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
		/// <summary>
		/// Frame count times the fixed step, not wall-clock time as in Unity, so a slow frame adds
		/// nothing extra.
		/// </summary>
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

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		private static void Write(string message, string stackTrace, LogType type)
		{
			Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
			Application.Report(message, stackTrace, type);
		}
		public static void Log(object message) { Write(message + "", string.Empty, LogType.Log); }
		public static void LogWarning(object message) { Write(message + "", string.Empty, LogType.Warning); }
		public static void LogError(object message) { Write(message + "", string.Empty, LogType.Error); }
		public static void LogException(Exception e) { Write(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed string, unlike Unity, which reports the real device's model.
		/// </summary>
		public static string deviceModel { get { return "StandIn"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		// The stand-in's device id: kept in the persistent data folder.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "DeviceId");
				if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(file);
			}
		}
	}

	public static class Shader
	{
		/// <summary>
		/// Empty here, while Unity compiles the loaded shaders ahead of use.
		/// </summary>
		public static void WarmupAllShaders() { }
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void Report(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }

		// Stand-in's own: set once Quit was asked for, the last address opened.
		public static bool isQuitting { get; private set; }
		public static string openedURL { get; private set; }
		public static void Quit() { isQuitting = true; Debug.Log("Application.Quit"); Engine.Quit(); }
		public static void OpenURL(string url) { openedURL = url; Debug.Log("Application.OpenURL " + url); }
		internal static void Reset() { isQuitting = false; openedURL = null; logMessageReceived = null; }

		private static string _persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

		// The setter is the stand-in's own: the host chooses the folder.
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(_persistentDataPath); return _persistentDataPath; }
			set { _persistentDataPath = value; PlayerPrefs.Clear(); }
		}
	}
}

// The start: plays the part of the Unity player. It starts the server stand-in, sets the persistent
// data folder, starts the Title sequence and runs frames, driven by commands from standard input.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Start(() => SequenceManager.ChangeSequence("Title"));
	}

	// Starts the server stand-in and the player's files, runs begin, then the commands until quit,
	// the end of input or Application.Quit.
	public static void Start(Action begin)
	{
		Uri server = new Uri(Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:18080/");
		Application.persistentDataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameClient"));
		// The server stand-in keeps its accounts beside the player's files.
		using (GameServer.Server stub = new GameServer.Server(server.Port, null, Application.persistentDataPath.TrimEnd(Path.DirectorySeparatorChar) + "-server"))
		{
			stub.Start();
			begin();
			Settle();

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) continue;
				if (words[0] == "quit") break;
				Run(words);
				Settle();
				if (Application.isQuitting) break;
			}
			if (!Application.isQuitting) Engine.Quit();
		}
	}

	private static void Run(string[] words)
	{
		string arg = words.Length > 1 ? words[1] : null;
		string rest = words.Length > 2 ? words[2] : null;
		switch (words[0])
		{
			case "frames":
				for (int i = int.Parse(arg); i > 0; i--) Engine.RunFrame();
				break;
			case "tap":
				if (arg == null)
				{
					FingerGestures.Tap(0, new Vector2(0f, 0f));
					break;
				}
				string[] call = (rest ?? string.Empty).Split(' ', 2);
				Target(arg)?.SendMessage(call[0], call.Length > 1 ? call[1] : null);
				break;
			case "input":
				UIInput input = Target(arg)?.GetComponent<UIInput>();
				if (input != null) input.value = rest ?? string.Empty;
				break;
			case "back":
				Engine.PressKey(KeyCode.Escape);
				break;
			case "goto":
				SequenceManager.ChangeSequence(arg);
				break;
			case "screen":
				foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.enabled))
					Console.WriteLine(PathOf(label.transform) + ": " + label.text);
				foreach (UIInput field in UnityEngine.Object.FindObjectsOfType<UIInput>())
					Console.WriteLine(PathOf(field.transform) + " [input]: " + field.value);
				foreach (UISprite sprite in UnityEngine.Object.FindObjectsOfType<UISprite>().Where(s => s.enabled && !string.IsNullOrEmpty(s.spriteName)))
					Console.WriteLine(PathOf(sprite.transform) + " [sprite]: " + sprite.spriteName);
				break;
			default:
				Console.WriteLine("Commands: frames N, tap [OBJECT METHOD [ARG]], input OBJECT TEXT, back, goto SEQUENCE, screen, quit");
				break;
		}
	}

	private static GameObject Target(string name)
	{
		GameObject go = name == null ? null : GameObject.Find(name);
		if (go == null) Console.WriteLine("No active object " + name);
		return go;
	}

	private static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	// Runs frames until nothing has been pending for a second of game time.
	public static void Settle()
	{
		int idle = 0;
		for (int i = 0; i < 100000 && idle < 30; i++)
		{
			Engine.RunFrame();
			bool pending = Engine.PendingRequests > 0 || AssetBundleManager.Get().GetLoadRequestNum() > 0
				|| SequenceManager.GetTransitionState() != LoadingTransition.TransitionState.Max;
			idle = pending ? 0 : idle + 1;
			Thread.Sleep(1);
		}
	}
}

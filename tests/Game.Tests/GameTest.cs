using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine, a fresh data folder, and the server stand-in on a free port
// with its own copy of the server's data.
public abstract class GameTest : IDisposable
{
	protected GameServer.Server server;

	protected GameTest()
	{
		Engine.Reset();
		ResetStatics();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		string data = Application.persistentDataPath + "-server";
		string shipped = Path.Combine(AppContext.BaseDirectory, "GameServerData");
		foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(data, Path.GetRelativePath(shipped, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		server = new GameServer.Server(GameServer.Server.FreePort(), data, Application.persistentDataPath + "-state");
		server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.BaseUrl);
	}

	public void Dispose()
	{
		Engine.Reset();
		server.Dispose();
	}

	// What a restart of the game leaves: the files, not the memory.
	protected static void Restart()
	{
		Engine.Reset();
		ResetStatics();
	}

	// The server stand-in started again on its files.
	protected void RestartServer()
	{
		server.Dispose();
		server = new GameServer.Server(GameServer.Server.FreePort(), server.DataPath, Application.persistentDataPath + "-state");
		server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.BaseUrl);
	}

	// Puts the game's statics back as they are at start, running each static constructor again.
	private static unsafe void ResetStatics()
	{
		foreach (Type type in typeof(DataManager).Assembly.GetTypes())
		{
			if (type.IsGenericTypeDefinition) continue;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
			if (type.TypeInitializer != null) ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
		}
	}

	protected static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Engine.RunFrame();
	}

	// Runs frames, as the player does after a command.
	protected static void Settle()
	{
		Program.Settle();
	}

	// What a tap on a button does.
	protected static void Tap(string name, string method, object arg = null)
	{
		GameObject target = GameObject.Find(name);
		Assert.True(target != null, name + " is not on screen");
		target.SendMessage(method, arg);
		Settle();
	}

	protected static string Text(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	// The title's account transfer to a prepared account of the server stand-in, terms accepted.
	protected static void Transfer(string id, string password)
	{
		PlayerPrefs.SetInt("ReadAgreement", 1);
		Goto("Title");
		Tap("Title", "OnClickTransfer");
		GameObject.Find("InputID").GetComponent<UIInput>().value = id;
		GameObject.Find("InputPassword").GetComponent<UIInput>().value = password;
		Tap("Panel_TransAccount", "OnClickOK");
	}

	// Changes a file of the server's data; the server reads it at the next request.
	protected void EditData(string file, string from, string to)
	{
		string path = Path.Combine(server.DataPath, file);
		Assert.Contains(from, File.ReadAllText(path));
		File.WriteAllText(path, File.ReadAllText(path).Replace(from, to));
	}

	// A prepared account on the map, at a landmark of an area.
	protected static void ToLandmark(string id, string password, int area, int place)
	{
		Transfer(id, password);
		Tap("Panel_Home", "OnSelectArea", area.ToString());
		Tap("Panel_AreaMap", "OnSelectLandmark", place.ToString());
	}

	// What the game's menus would do: change to that sequence.
	protected static void Goto(string sequence)
	{
		SequenceManager.ChangeSequence(sequence);
		Settle();
	}

	protected GameServer.Account Account(string transferId)
	{
		return server.Api.Accounts.First(a => a.transferId == transferId);
	}

	// Runs frames until the condition holds.
	protected static void FramesUntil(Func<bool> done)
	{
		for (int i = 0; i < 10000 && !done(); i++)
		{
			Engine.RunFrame();
			System.Threading.Thread.Sleep(1);
		}
		Assert.True(done());
	}
}

using System;

/// <summary>
/// Where the game's server is: GAME_SERVER_URL, by default this machine.
/// </summary>
public class ServerProvider
{
	public bool IsForceUseDevelopBundle;

	public string BaseURL
	{
		get { return Environment.GetEnvironmentVariable( "GAME_SERVER_URL" ) ?? "http://127.0.0.1:18080/"; }
	}
}

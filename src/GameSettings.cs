/// <summary>
/// The server's switches (DataManager.gameinfo.settings).
/// </summary>
public class GameSettings
{
	public bool purchase;		// spirit stones can be bought
}

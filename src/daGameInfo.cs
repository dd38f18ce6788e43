/// <summary>
/// The game's switches and settings from the server (DataManager.gameinfo).
/// </summary>
public class daGameInfo
{
	/// <summary>
	/// null until the server sends it.
	/// </summary>
	public WeaponComposeInfo weaponcompose;
	public CoverInfo cover = new CoverInfo();
	public GameSettings settings = new GameSettings();
	public ConquestEvent[] subjugation = new ConquestEvent[0];
}

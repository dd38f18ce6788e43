/// <summary>
/// The server's switches for weapon fusion (DataManager.gameinfo.weaponcompose).
/// </summary>
public class WeaponComposeInfo
{
	/// <summary>
	/// Set while alchemy is closed, e.g. for maintenance.
	/// </summary>
	public bool alchemy_disabled;

	public bool IsAlchemyDisabled()
	{
		return alchemy_disabled;
	}
}

using UnityEngine;

/// <summary>
/// Weapon alchemy (DataManager.alchemy), as the server sends it, and the materials carried over to
/// the next visit.
/// </summary>
public class daAlchemy
{
	private const string PreSelectPrefsKey = "AlchemyPreSelect";

	/// <summary>
	/// The player meets one of the conditions that open alchemy.
	/// </summary>
	public bool is_open;

	/// <summary>
	/// The gold one alchemy costs.
	/// </summary>
	public int need_money;

	public bool IsAlchemyOpen()
	{
		return is_open;
	}

	/// <summary>
	/// Saves the material card IDs, one entry per card.
	/// </summary>
	public static void SetPreSelectPrefs( int[] ids )
	{
		PlayerPrefs.SetString( PreSelectPrefsKey, string.Join( ",", ids ) );
		PlayerPrefs.Save();
	}

	public static void ClearPreSelectPrefs()
	{
		PlayerPrefs.DeleteKey( PreSelectPrefsKey );
		PlayerPrefs.Save();
	}
}

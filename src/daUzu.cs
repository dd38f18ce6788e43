using System.Collections.Generic;

/// <summary>
/// The whirlpool (DataManager.Uzu), as the server sends it.
/// </summary>
public class daUzu
{
	public bool open;
	public int[] homes = new int[0];		// the homelands the whirlpool's filters offer
	public int area;						// where the whirlpool stands
	public int town = -1;
	public int ChallengeItemUseNum = 1;		// recovery items a recovery takes

	public static readonly string ChallengeKeyName = "挑戰之鑰";

	public void ClearSelectedUzuInfo()
	{
		area = 0;
		town = -1;
	}

	/// <summary>
	/// The prefs key of the new word closed on slot idx, e.g. "UzuClosedNewWord_3".
	/// </summary>
	public static string GetPlayerPrefsUzuClosedNewWord( int idx )
	{
		return "UzuClosedNewWord_" + idx;
	}

	public static bool IsUzuOpen()
	{
		return DataManager.Uzu.open;
	}

	/// <summary>
	/// The whirlpool's homeland names by id.
	/// </summary>
	public Dictionary<int, string> GetFilterIndexNameList()
	{
		Dictionary<int, string> list = new Dictionary<int, string>();
		foreach ( int id in homes ) {
			list[ id ] = DataManager.home.GetName( id );
		}
		return list;
	}
}

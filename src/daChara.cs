using System.Collections.Generic;

/// <summary>
/// The character table (DataManager.chara).
/// </summary>
public class daChara
{
	public Dictionary<int, charaParameter> masterData = new Dictionary<int, charaParameter>();

	/// <summary>
	/// null for an id that is not a character.
	/// </summary>
	public charaParameter get( int cid )
	{
		charaParameter param;
		return masterData.TryGetValue( cid, out param ) ? param : null;
	}
}

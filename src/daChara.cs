using System.Collections.Generic;

/// <summary>
/// The character table (DataManager.chara).
/// </summary>
public class daChara
{
	public Dictionary<int, charaParameter> masterData = new Dictionary<int, charaParameter>();
	public Dictionary<int, sameCharacter> sameData = new Dictionary<int, sameCharacter>();	// by cid

	/// <summary>
	/// null for an id that is not a character.
	/// </summary>
	public charaParameter get( int cid )
	{
		charaParameter param;
		return masterData.TryGetValue( cid, out param ) ? param : null;
	}

	/// <summary>
	/// The character a card was made from; 0 for none or an unknown id.
	/// </summary>
	public int getSrcCharaId( int cid )
	{
		sameCharacter same;
		return sameData.TryGetValue( cid, out same ) ? same.src_cid : 0;
	}
}

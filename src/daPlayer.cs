/// <summary>
/// The player's state, as the server sends it.
/// </summary>
public class daPlayer
{
	public string open_id = string.Empty;
	public string heroName = string.Empty;
	public int tutorial = (int)TutorialManager.TutorialStep.Max;
	public int option_flag;
	public CharaResultInfo composeInfo;
	public int lv;
	public CardInfo[] card = new CardInfo[0];
	public PartyForm[] forms = new PartyForm[0];
	public int nowFormIdx;
	public int uzuFormIdx;
	public int curPartyType;		// PartyManager.PartyType of the party in use
	public int staminaNow;		// AP
	public int staminaMax;
	public int powerNow;		// soul
	public int challengeKeyNow;
	public int soulStone;
	public long gold;
	public int cardMax;
	public int powerMax;
	public PlayerItemData[] item = new PlayerItemData[0];	// the items held, in the server's order

	public void SetOptionFlag( OPTION_FLAGS flag, bool on )
	{
		option_flag = on ? ( option_flag | (int)flag ) : ( option_flag & ~(int)flag );
	}

	public PlayerItemData GetItemData( int index )
	{
		return item[ index ];
	}

	public long GetItemNum( ItemCode code )
	{
		PlayerItemData data = System.Array.Find( item, i => i.item_id == (int)code );
		return data != null ? data.cnt : 0;
	}

	public bool CheckOptionFlag( OPTION_FLAGS flag )
	{
		return ( option_flag & (int)flag ) != 0;
	}

	public PartyForm GetPartyForm( int idx )
	{
		return forms[ idx ];
	}

	/// <summary>
	/// null for a number no owned card has.
	/// </summary>
	public int GetCardIDByIndex( long idx )
	{
		CardInfo info = GetCardInfoByIndex( idx );
		return info != null ? info.ID : -1;
	}

	public CardInfo GetCardInfoByIndex( long idx )
	{
		return System.Array.Find( card, c => c.idx == idx );
	}
}

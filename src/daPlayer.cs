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

	public void SetOptionFlag( OPTION_FLAGS flag, bool on )
	{
		option_flag = on ? ( option_flag | (int)flag ) : ( option_flag & ~(int)flag );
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
	public CardInfo GetCardInfoByIndex( long idx )
	{
		return System.Array.Find( card, c => c.idx == idx );
	}
}

/// <summary>
/// The player's state, as the server sends it.
/// </summary>
public class daPlayer
{
	public int lv;
	public CardInfo[] card = new CardInfo[0];
	public PartyForm[] forms = new PartyForm[0];
	public int nowFormIdx;
	public int uzuFormIdx;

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

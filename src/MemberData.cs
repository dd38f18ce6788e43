/// <summary>
/// A card in a team set's roster, with its place in the set.
/// </summary>
public class MemberData
{
	public CardInfo _cardInfo;
	public PartyManager.CharacterType _type;
	public PartyManager.CharacterType _composeType;
	public long _supporterCardIdx;
	public charaParameter _charaParam;

	public MemberData( CardInfo cardInfo, PartyManager.CharacterType type, long supporterCardIdx )
	{
		_cardInfo = cardInfo;
		_type = type;
		_composeType = type;
		_supporterCardIdx = supporterCardIdx;
		_charaParam = DataManager.chara.get( cardInfo.ID );
	}
}

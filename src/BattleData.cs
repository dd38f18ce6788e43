/// <summary>
/// Card kinds, card flags and battle results: LOSE 0, WIN 1, TIMEUP 2.
/// </summary>
public enum CardType
{
	Chara,
	WeaponEvolve,
	WeaponReinforce,
	CharaReinforce,
	CharaLimitBreak
}
public enum CardFlag
{
	Normal,
	Encount
}
public enum BattleResult
{
	LOSE,
	WIN,
	TIMEUP
}

/// <summary>
/// NONE is 0 and MAX counts the members; new kinds go before MAX.
/// </summary>
public enum SUP_ABILITY_TYPE
{
	NONE,
	SupNoJobAddAbility,
	SupAddAbility,
	SupParamUp,
	MAX
}

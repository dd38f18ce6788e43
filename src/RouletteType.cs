/// <summary>
/// ROULETTE_TYPE_MAX counts all members including NONE and must stay last.
/// </summary>
public enum RouletteType
{
	ROULETTE_TYPE_NONE,
	ROULETTE_TYPE_GOLD,
	ROULETTE_TYPE_SILVER,
	ROULETTE_TYPE_BRONZE,
	ROULETTE_TYPE_MINI,
	ROULETTE_TYPE_MAX
}

/// <summary>
/// MAX counts the limit kinds; keep it last so loops and arrays sized by it stay valid.
/// </summary>
public enum LimitBattleType
{
	cost,
	job,
	rarity,
	characost,
	home,
	newgeneration,
	up_job,
	up_home,
	up_newgeneration,
	MAX
}

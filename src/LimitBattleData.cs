/// <summary>
/// A rule of a limited-time battle.
/// </summary>
public class LimitBattleData
{
	public LimitBattleType category;
	public LimitBattleParam param;
}

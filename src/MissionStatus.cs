/// <summary>
/// Ordered by progress, so comparisons such as status &gt;= Cleared depend on this order.
/// </summary>
public enum MissionStatus
{
	None,
	Challenge,
	Cleared,
	GotReward,
	Max
}

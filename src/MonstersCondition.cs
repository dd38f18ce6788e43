/// <summary>
/// Ordered from Worst (0) to Best (4), so a larger value means a better condition.
/// </summary>
public enum MonstersCondition
{
	Worst,
	Bad,
	Normal,
	Good,
	Best,
	Max
}

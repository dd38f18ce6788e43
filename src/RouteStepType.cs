/// <summary>
/// None is -1, so Chapter starts at 0 and a zeroed value means Chapter, not None.
/// </summary>
public enum RouteStepType
{
	None = -1,
	Chapter,
	Battle,
	Treasure
}

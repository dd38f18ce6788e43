/// <summary>
/// Values start at 0 with CIRCLE, so an unset field reads as CIRCLE.
/// </summary>
public enum HEAL_RANGE_TYPE
{
	CIRCLE,
	SQUARE
}

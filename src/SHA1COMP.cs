/// <summary>
/// SUM_OK is 0, so a zeroed result reads as a match.
/// </summary>
public enum SHA1COMP
{
	SUM_OK,
	SUM_ERROR,
	NOT_INLIST
}

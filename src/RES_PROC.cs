/// <summary>
/// REPLACE is 0, so an unset mode means replace.
/// </summary>
public enum RES_PROC
{
	REPLACE,
	OVERRIDE,
	APPEND,
	REMOVE
}

/// <summary>
/// Eleven members, numbered by declaration order from MAIN (0) to GRANDSAGA (10).
/// </summary>
public enum BOOK_TYPE
{
	MAIN,
	CHAIN,
	COVER,
	EVENT,
	COLLABO,
	FREE,
	MOPUP,
	TRAJECTORY,
	SECRET,
	PAST,
	GRANDSAGA
}

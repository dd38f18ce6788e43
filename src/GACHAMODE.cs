/// <summary>
/// Gacha modes: NORMAL, STONE and PREMIUM take 0 to 2, and the three tutorial entries take 3 to 5.
/// </summary>
public enum GACHAMODE
{
	NORMAL,
	STONE,
	PREMIUM,
	TUTORIAL_1,
	TUTORIAL_2,
	TUTORIAL_3
}

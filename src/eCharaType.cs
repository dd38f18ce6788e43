/// <summary>
/// MAX is fixed at 2, the count of PLAYER and ENEMY; ALL also equals 2 and is excluded from that
/// count.
/// </summary>
public enum eCharaType
{
	PLAYER,
	ENEMY,
	ALL,
	MAX = 2
}

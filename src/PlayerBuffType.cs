/// <summary>
/// Buff kinds numbered from 1, so FRIEND_MAX is 3, MAX is 4, and zero matches no member.
/// </summary>
public enum PlayerBuffType
{
	RANK_EXP = 1,
	AP_MAX,
	FRIEND_MAX,
	MAX
}

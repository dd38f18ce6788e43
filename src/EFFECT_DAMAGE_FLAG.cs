/// <summary>
/// Five damage effect kinds numbered 0 to 4, not powers of two.
/// </summary>
public enum EFFECT_DAMAGE_FLAG
{
	ANIM_STRONG2,
	ANIM_STRONG3,
	MOVE_WEAK,
	MOVE_PROTECT,
	COLOR_PURPLE
}

/// <summary>
/// Members take sequential values from 0, not bit masks, and MAX equals 24, the number of members
/// before it.
/// </summary>
public enum ACTION_FLAG
{
	HITSTOP,
	DEFPHYSICS,
	DEFMAGIC,
	KNOCKBACK,
	WARRIOR,
	MULTIHITGURD,
	SKILLREPEAT,
	SHORTSHOT,
	NOTBONE,
	NORMALSHADOW,
	BREAKINWALL,
	BREAKOUTWALL,
	NOBERSERK,
	NOTPUSH,
	BOSSSHOOT,
	NOTCOPY,
	NOTASHADOW,
	POS_FRONT,
	POS_MID,
	POS_BACK,
	HIT_DamageS,
	AUTO_SHORT,
	AUTO_LONG,
	AUTO_HEALER,
	MAX
}

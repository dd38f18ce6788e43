/// <summary>
/// Members run 0 to 12, with several in opposite pairs such as CHANGE_FORM and NON_CHANGE_FORM.
/// </summary>
public enum BOSS_PATTERN_FLAG
{
	CHANGE_FORM,
	NON_CHANGE_FORM,
	SSKILL_FULL,
	NON_SSKILL_FULL,
	BUDDY_ALIVE,
	BUDDY_DEAD,
	AWAKENING_FULL,
	NON_AWAKENING_FULL,
	SCRAP_MANA,
	BUDDY_MAIN,
	NO_HP_CHECK,
	UNION_ORDER,
	NON_UNION_ORDER
}

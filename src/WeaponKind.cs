/// <summary>
/// ALL sits between OTHER and FIST; values are positional, so do not reorder.
/// </summary>
public enum WeaponKind
{
	SWORD,
	AXE,
	MACE,
	BOW,
	EVIL,
	HOLY,
	OTHER,
	ALL,
	FIST,
	GUN,
	RIFLE,
	SHIELD
}

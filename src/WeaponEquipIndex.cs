/// <summary>
/// Four weapon slots take 0 to 3, Max equals the slot count 4, and Invalid is -1.
/// </summary>
public enum WeaponEquipIndex
{
	Weapon_1,
	Weapon_2,
	Weapon_3,
	Weapon_4,
	Max,
	Invalid = -1
}

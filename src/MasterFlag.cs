/// <summary>
/// Values are powers of two, so flags combine with bitwise OR; new flags need the next power, 8.
/// </summary>
public enum MasterFlag
{
	DisableBase = 1,
	DisableMaterial = 2,
	DisableWeaponEvo = 4
}

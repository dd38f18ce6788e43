/// <summary>
/// Normal is 0, the default for an unset damage kind.
/// </summary>
public enum eDamageType
{
	Normal,
	Skill,
	Critical,
	Guard,
	Counter,
	Force,
	Chronicle,
	Miss
}

/// <summary>
/// Expansion skill kinds; Invalid is -1, and Max counts the three valid values.
/// </summary>
public enum ExpansionSkillType
{
	Invalid = -1,
	Normal = 0,
	Heroic = 1,
	GetArcana = 2,
	Max = 3
}

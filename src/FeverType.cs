/// <summary>
/// Fever levels, with None as 0 and so the default, and GreatFever as 2.
/// </summary>
public enum FeverType
{
	None,
	Fever,
	GreatFever
}

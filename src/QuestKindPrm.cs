/// <summary>
/// Drama is 0 and is the default for an unset value.
/// </summary>
public enum QuestKindPrm
{
	Drama,
	Free,
	Battle
}

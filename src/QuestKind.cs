/// <summary>
/// Place is 0 and is the default for an unset value.
/// </summary>
public enum QuestKind
{
	Place,
	Route
}

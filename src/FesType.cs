/// <summary>
/// Festival kinds, with None as 0 and so the default, then Legend, Event and Story.
/// </summary>
public enum FesType
{
	None,
	FesTypeLegend,
	FesTypeEvent,
	FesTypeStory
}

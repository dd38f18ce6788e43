/// <summary>
/// box is 0, the default for an unset value.
/// </summary>
public enum TreasureBoxType
{
	box,
	stone,
	card,
	event_point,
	tower_point,
	item
}

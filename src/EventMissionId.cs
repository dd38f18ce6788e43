/// <summary>
/// Numbers event missions from 1; Max is one past the last id.
/// </summary>
public enum EventMissionId
{
	Event_1 = 1,
	Event_2 = 2,
	Max = 3,
}

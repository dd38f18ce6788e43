/// <summary>
/// Max is the count of mission kinds and should stay last.
/// </summary>
public enum MissionType
{
	NormalMission,
	EventMission,
	Max
}

/// <summary>
/// Max is the count of repeat kinds and should stay last.
/// </summary>
public enum RepeatMissionType
{
	DailyMission,
	WeeklyMission,
	Max
}

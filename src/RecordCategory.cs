/// <summary>
/// MAX counts the categories; new ones must go before it to keep indices stable.
/// </summary>
public enum RecordCategory
{
	MAIN_STORY,
	SIDE_STORY,
	CHAIN_STORY,
	EVENT_QUEST,
	RAID,
	COVER,
	CONQUEST,
	CASINO,
	TOTAL_WAR,
	CHARA_QUEST,
	CHALLENGE_QUEST,
	MONTHLY_QUEST,
	DAY_OF_THE_WEEK_QUEST,
	FREE_QUEST,
	ROOT_QUEST,
	UZU,
	MAIN_VERSION_3,
	MOPUP,
	TOWER,
	SPEEDRUN,
	MAX
}

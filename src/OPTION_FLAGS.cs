/// <summary>
/// Bit flags stored together in one integer; a new option takes the next free bit, 0x40.
/// </summary>
public enum OPTION_FLAGS
{
	NOTIFY_RAID_RESCUE = 1,
	USE_PUSH_NOTIFY = 2,
	NOTIFY_FULL_RECOVER = 4,
	NOTIFY_SEARCH_FINISH = 8,
	NOTIFY_TEACHER = 0x10,
	NOTIFY_VIP_PURCHASE = 0x20
}

/// <summary>
/// MAX equals the number of jobs and sits after ALMIGHTY, so new jobs go before it.
/// </summary>
public enum JOB_TYPE
{
	WARRIOR,
	ARCHERY,
	WIZARD,
	HEALER,
	SHIELD,
	ALMIGHTY,
	MAX
}

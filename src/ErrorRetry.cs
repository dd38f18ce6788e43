/// <summary>
/// Error retry settings: Infinite is -1, Never follows it as 0, Normal is 3 and Long is 10.
/// </summary>
public enum ErrorRetry
{
	Infinite = -1,
	Never,
	Normal = 3,
	Long = 10
}

/// <summary>
/// kGuard is -1, so kCounter is 0 and a zeroed value means counter.
/// </summary>
public enum eGuardType
{
	kGuard = -1,
	kCounter
}

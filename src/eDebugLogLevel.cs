/// <summary>
/// Values are explicit, so a level can be compared as an integer.
/// </summary>
public enum eDebugLogLevel
{
	Default = 0,
	Web = 1,
	Verbose = 2
}

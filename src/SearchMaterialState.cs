/// <summary>
/// Max counts the states and should stay last.
/// </summary>
public enum SearchMaterialState
{
	Idle,
	Searching,
	End,
	Max
}

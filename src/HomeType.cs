/// <summary>
/// None is fixed at 99, outside the small range other home values would use.
/// </summary>
public enum HomeType
{
	None = 99
}

/// <summary>
/// Master data of a sortie.
/// </summary>
public class SortieInfo
{
	public class ThemeSetting
	{
	}
}

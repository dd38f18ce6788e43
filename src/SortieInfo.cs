/// <summary>
/// Master data of a sortie.
/// </summary>
public class SortieInfo
{
	/// <summary>
	/// The sortie's theme, named in its battle log.
	/// </summary>
	public class ThemeSetting
	{
		public string name = string.Empty;
	}
}

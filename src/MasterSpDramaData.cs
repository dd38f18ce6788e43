/// <summary>
/// Special dramas' master data: its prefs key.
/// </summary>
public class MasterSpDramaData
{
	public static readonly string _playerPrefs = "SpDrama";
}

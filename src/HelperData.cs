/// <summary>
/// A helper offered for a quest, as the server sends it.
/// </summary>
public class HelperData
{
	public string name = string.Empty;
	public int lv;
}

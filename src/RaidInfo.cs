/// <summary>
/// A raid boss found by the player, as the server sends it.
/// </summary>
public class RaidInfo
{
	public int boss_id;
	public string name = string.Empty;
	public int lv;
}

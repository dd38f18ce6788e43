/// <summary>
/// The running event (DataManager.gameinfo.cover), as the server sends it; area_id is 0 when none runs.
/// </summary>
public class CoverInfo
{
	public string name = string.Empty;
	public int area_id;
	public int town_id = -1;		// its banner leads to this town, or to the area when none
	public bool is_mop_up;
	public bool isPrologue;
}

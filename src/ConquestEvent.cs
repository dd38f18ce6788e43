/// <summary>
/// A conquest event (DataManager.gameinfo.subjugation), as the server sends it. Times are server time.
/// </summary>
public class ConquestEvent
{
	public int subjugation_id;
	public int event_start;
	public int event_end;
	public bool isPlayable;
	public int cmdMax;				// courage when full
	public int recovery_time;		// seconds a courage point takes
	public int suicide_id;
}

/// <summary>
/// A base of the expedition (DataManager.conquest.conquestEventList), as the server sends it.
/// </summary>
public class ConquestParam
{
	public int base_id;
	public int deck_id = -1;		// the party sent, -1 for none
	public bool formidable_flag;	// a boss
	public bool rare;
	public int status;				// 1 while it stands, 4 once it has escaped
	public bool turn_end;
}

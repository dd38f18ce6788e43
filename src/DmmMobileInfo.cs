/// <summary>
/// The account's link ID (DataManager.user.dmmmobile), as the server sends it.
/// </summary>
public class DmmMobileInfo
{
	public string account = string.Empty;
	public int pass_validtime;		// until when its password holds (server time); 0 for none
}

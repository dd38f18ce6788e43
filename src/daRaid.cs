/// <summary>
/// Raids (DataManager.raid): the bosses the player has found, as the server sends them.
/// </summary>
public class daRaid
{
	public static readonly string RaidStaminaName = "魂力";

	public RaidInfo[] bosses = new RaidInfo[0];
}

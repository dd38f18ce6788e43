/// <summary>
/// Settings the server sends (DataManager.config).
/// </summary>
public class daConfig
{
	public bool tutorial_name_skip;
	public int cut_stamina_recover;		// the AP a slice gives
	public int exp_up;					// seconds the EXP statue lasts
}

/// <summary>
/// The portal: the prefs key of its home button's new mark.
/// </summary>
public class daPortal
{
	public static readonly string PortalHomeButtonNewPrefs = "PortalHomeButtonNew";
}

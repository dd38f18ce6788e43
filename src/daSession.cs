/// <summary>
/// The login session (DataManager.session).
/// </summary>
public class daSession
{
	public string sid = string.Empty;
	public string news = string.Empty;
	public int continuousTotal;

	public void setSID( string id )
	{
		sid = id;
	}

	public void ClearContinuousTotal()
	{
		continuousTotal = 0;
	}
}

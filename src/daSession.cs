/// <summary>
/// The login session (DataManager.session).
/// </summary>
public class daSession
{
	public string sid = string.Empty;
	public string news = string.Empty;
	public int continuousTotal;

	private long _serverTime;
	private float _serverTimeAt;

	/// <summary>
	/// The server's clock as a reply sent it; it runs on from there.
	/// </summary>
	public long server_time
	{
		set { _serverTime = value; _serverTimeAt = UnityEngine.Time.realtimeSinceStartup; }
	}

	public long GetServerTime()
	{
		return _serverTime + (long)( UnityEngine.Time.realtimeSinceStartup - _serverTimeAt );
	}

	public void setSID( string id )
	{
		sid = id;
	}

	public void ClearContinuousTotal()
	{
		continuousTotal = 0;
	}
}

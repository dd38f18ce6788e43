using UnityEngine;

/// <summary>
/// One request to the server.
/// </summary>
public class WebClient
{
	public WWW www;

	public WebClient( string url, WWWForm form )
	{
		www = ( form != null ) ? new WWW( url, form ) : new WWW( url );
	}

	public float progress
	{
		get { return www.progress; }
	}

	/// <summary>
	/// API-layer errors (1 to 11) come with the server's own texts.
	/// </summary>
	public static bool isServerError( DP_RESULT result )
	{
		return result >= DP_RESULT.ERR_API_INVALID_SESSION && result <= DP_RESULT.ERR_API_APPLICATION_CLOSE;
	}
}

using UnityEngine;

/// <summary>
/// One request to the server.
/// </summary>
public class WebClient
{
	private WWW _www;

	public WebClient( string url, WWWForm form )
	{
		_www = ( form != null ) ? new WWW( url, form ) : new WWW( url );
	}

	public float progress
	{
		get { return _www.progress; }
	}
}

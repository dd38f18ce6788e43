using System;
using System.Text;

/// <summary>
/// What the device's native side offers: a hash, the idle timer and the clipboard.
/// </summary>
public static class NativePlugin
{
	public static bool isAvoidIdleTimer;
	public static string clipBoard;

	/// <summary>
	/// HMAC-SHA1 of data with key (both UTF-8), as lowercase hex.
	/// </summary>
	public static string HMACSHA1( string key, string data )
	{
		using ( System.Security.Cryptography.HMACSHA1 hmac = new System.Security.Cryptography.HMACSHA1( Encoding.UTF8.GetBytes( key ) ) ) {
			return Convert.ToHexStringLower( hmac.ComputeHash( Encoding.UTF8.GetBytes( data ) ) );
		}
	}

	public static void AvoidIdleTimer( bool on )
	{
		isAvoidIdleTimer = on;
	}

	public static void SetClipBoard( string text )
	{
		clipBoard = text;
		UnityEngine.Debug.Log( "Clipboard: " + text );
	}
}

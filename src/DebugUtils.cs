using UnityEngine;

public static class DebugUtils
{
	public static void LogError( string message )
	{
		Debug.LogError( message );
	}

	/// <summary>
	/// Logs the message as an error when the condition fails.
	/// </summary>
	public static void Assert( bool condition, string message )
	{
		if ( !condition ) {
			Debug.LogError( "Assertion failed: " + message );
		}
	}
}

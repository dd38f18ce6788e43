/*
 * Routes errors and warnings to Unity's console.
 */
using UnityEngine;

public static class DebugUtils
{
	public static void LogError( string message )
	{
		Debug.LogError( message );
	}

	public static void LogWarning( string message )
	{
		Debug.LogWarning( message );
	}

	public static void Assert( bool condition, string message )
	{
		// A failed check only logs; execution continues.
		if ( !condition ) {
			Debug.LogError( message );
		}
	}
}

using UnityEngine;

public static class DebugUtils
{
	public static void LogError( string message )
	{
		Debug.LogError( message );
	}
}

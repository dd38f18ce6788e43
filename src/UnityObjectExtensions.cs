public static class UnityObjectExtensions
{
	/// <summary>
	/// True when obj was destroyed (compares equal to null); a callback should then stop.
	/// </summary>
	public static bool IsDestroyedWithAssert( this UnityEngine.Object obj )
	{
		if ( obj == null ) {
			DebugUtils.LogWarning( "The object was already destroyed" );
			return true;
		}
		return false;
	}
}

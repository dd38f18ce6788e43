using System;
using UnityEngine;

/// <summary>
/// Runs one sequence (screen) at a time: a root object named after it, carrying Seq&lt;name&gt;.
/// </summary>
public static class SequenceManager
{
	private static GameObject _sequence;

	public static void ChangeSequence( string name )
	{
		if ( _sequence != null ) {
			UnityEngine.Object.Destroy( _sequence );
			_sequence = null;
		}

		Type type = typeof( SequenceManager ).Assembly.GetType( "Seq" + name );
		if ( type == null || !typeof( MonoBehaviour ).IsAssignableFrom( type ) ) {
			Debug.Log( "The " + name + " sequence is not in this build" );
			return;
		}
		_sequence = new GameObject( name );
		_sequence.AddComponent( type );
	}
}

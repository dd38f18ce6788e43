using System.Collections.Generic;

/// <summary>
/// Plays sound effects (silently): keeps the names played, in order.
/// </summary>
public class SePlayer
{
	public List<string> played = new List<string>();
	public bool loaded;
	public float volume = 1f;
	public float voiceVolume = 1f;

	public void PlaySE( string name )
	{
		played.Add( name );
	}

	public void finishLoadSEData()
	{
		loaded = true;
	}
}

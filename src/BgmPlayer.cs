using UnityEngine;

/// <summary>
/// Plays one BGM at a time (silently): remembers its name and volume.
/// </summary>
public class BgmPlayer
{
	public string nowPlaying = string.Empty;
	public float volume = 1f;

	public void Play( string name )
	{
		nowPlaying = name;
		volume = PlayerPrefs.GetFloat( "BGMVolume", 1f );
	}

	public void FadeOut( float seconds )
	{
		nowPlaying = string.Empty;
	}
}

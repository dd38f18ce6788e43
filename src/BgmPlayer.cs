using UnityEngine;

/// <summary>
/// Plays one BGM at a time (silently): remembers its name and volume.
/// </summary>
public class BgmPlayer
{
	public string nowPlaying = string.Empty;
	public float volume = 1f;
	private string _fadedOut = string.Empty;

	public void Play( string name )
	{
		nowPlaying = name;
		volume = PlayerPrefs.GetFloat( "BGMVolume", 1f );
	}

	public void FadeOut( float seconds )
	{
		nowPlaying = string.Empty;
	}

	/// <summary>
	/// Fades out for a while; FadeIn brings the same BGM back.
	/// </summary>
	public void FadeOut( float seconds, float volumeTo )
	{
		_fadedOut = nowPlaying;
		nowPlaying = string.Empty;
	}

	public void SetVolume( float value )
	{
		volume = value;
	}

	public void FadeIn( float seconds )
	{
		nowPlaying = _fadedOut;
	}
}

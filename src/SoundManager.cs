/*
 * Makes one BgmPlayer and one SePlayer on first use and copies the saved volumes into them, with 1
 * for any missing key. SetDefaultVolume writes 1 to all three keys, saves them, then applies them
 * through SetSavedVolume.
 */
using UnityEngine;

/// <summary>
/// The BGM and SE players and their saved volumes. Nothing is audible here.
/// </summary>
public static class SoundManager
{
	private static BgmPlayer _bgm;
	private static SePlayer _se;

	public static BgmPlayer GetBgmPlayer()
	{
		if ( _bgm == null ) {
			_bgm = new BgmPlayer();
		}
		return _bgm;
	}

	public static SePlayer GetSePlayer()
	{
		if ( _se == null ) {
			_se = new SePlayer();
		}
		return _se;
	}

	public static void SetSavedVolume()
	{
		GetBgmPlayer().volume = PlayerPrefs.GetFloat( "BGMVolume", 1f );
		GetSePlayer().volume = PlayerPrefs.GetFloat( "SEVolume", 1f );
		GetSePlayer().voiceVolume = PlayerPrefs.GetFloat( "VoiceVolume", 1f );
	}

	public static void SetDefaultVolume()
	{
		PlayerPrefs.SetFloat( "BGMVolume", 1f );
		PlayerPrefs.SetFloat( "SEVolume", 1f );
		PlayerPrefs.SetFloat( "VoiceVolume", 1f );
		PlayerPrefs.Save();
		SetSavedVolume();
	}
}

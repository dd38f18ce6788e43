using UnityEngine;

/// <summary>
/// Runes (DataManager.rune), as the server sends them.
/// </summary>
public class daRune
{
	public class Compose
	{
		public bool need_rune_set;		// a fusion's rune set waits to be restored
		public long card_idx;
		public bool change_weapon;

		public bool IsNeedRuneSet()
		{
			return need_rune_set;
		}

		public CharaResultInfo CreateCharaResultInfo()
		{
			CharaResultInfo info = new CharaResultInfo();
			info.cardIdx = card_idx;
			info.changeWeapon = change_weapon;
			return info;
		}
	}

	public static readonly string RuneReleaseDialogPrefs = "RuneReleaseDialog";

	public Compose compose = new Compose();

	public static void ClearRuneReleaseDialogPlayerPrefs()
	{
		if ( PlayerPrefs.HasKey( RuneReleaseDialogPrefs ) ) {
			PlayerPrefs.DeleteKey( RuneReleaseDialogPrefs );
		}
	}
}

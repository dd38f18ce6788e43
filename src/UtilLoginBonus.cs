using UnityEngine;

/// <summary>
/// Login bonus helpers: the VIP alerts already shown, kept in prefs.
/// </summary>
public static class UtilLoginBonus
{
	public enum VipBonusType
	{
		NONE,
	}

	private static readonly string[] VipAlertInfoPrefs = new string[] {
		"VipAlertInfoDaily",
		"VipAlertInfoExpire",
	};

	public static void ClearAllVipAlertInfo()
	{
		foreach ( string key in VipAlertInfoPrefs ) {
			if ( PlayerPrefs.HasKey( key ) ) {
				PlayerPrefs.DeleteKey( key );
			}
		}
	}
}

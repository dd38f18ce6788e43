using UnityEngine;

/// <summary>
/// The weapon skin panel's prefs key; the panel is not in this source.
/// </summary>
public class PanelWepSkin : MonoBehaviour
{
	public static readonly string _playerPrefsWeaponSkinChangeOpenInfo = "WeaponSkinChangeOpenInfo";
}

using UnityEngine;

/// <summary>
/// The total war target choice's prefs key; the panel is not in this source.
/// </summary>
public class PanelTotalWarTargetSelect : MonoBehaviour
{
	public static readonly string _playerPrefs = "TotalWarTargetSelect";
}

using UnityEngine;

/// <summary>
/// The loading background's prefs key; the panel is not in this source.
/// </summary>
public class PanelBGLoading : MonoBehaviour
{
	public static readonly string _playerPrefs = "BGLoading";
}

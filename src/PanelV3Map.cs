using UnityEngine;

/// <summary>
/// The map panel's prefs key prefix; the panel is not in this source.
/// </summary>
public class PanelV3Map : MonoBehaviour
{
	public static readonly string _playerPrefsV3LastTownID = "V3LastTownID";
}

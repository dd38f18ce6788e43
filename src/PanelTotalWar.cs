using UnityEngine;

/// <summary>
/// The total war panel's prefs key prefix (slots 0 to 4); the panel is not in this source.
/// </summary>
public class PanelTotalWar : MonoBehaviour
{
	public static readonly string _playerPrefs = "TotalWar";

	public void SetAllActive( bool active )
	{
		gameObject.SetActive( active );
	}
}

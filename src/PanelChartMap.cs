using UnityEngine;

/// <summary>
/// The chart map's prefs key; the panel is not in this source.
/// </summary>
public class PanelChartMap : MonoBehaviour
{
	public static readonly string _playerPrefsLastMainQuest = "LastMainQuest";
}

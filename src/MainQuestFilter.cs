using UnityEngine;

/// <summary>
/// The main quest filter's prefs key; the filter is not in this source.
/// </summary>
public class MainQuestFilter : MonoBehaviour
{
	public static readonly string _playerPrefsMainQuestFilter = "MainQuestFilter";
}

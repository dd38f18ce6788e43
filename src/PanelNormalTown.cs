using UnityEngine;

/// <summary>
/// The town panel's prefs keys; the panel is not in this source.
/// </summary>
public class PanelNormalTown : MonoBehaviour
{
	public static readonly string _playerPrefsMainQuestDifficulty = "MainQuestDifficulty";
	public static readonly string _playerPrefsActiveQuestTab = "ActiveQuestTab";
}

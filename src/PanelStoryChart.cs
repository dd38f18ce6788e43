using UnityEngine;

/// <summary>
/// The story chart's prefs key; the panel is not in this source.
/// </summary>
public class PanelStoryChart : MonoBehaviour
{
	public static readonly string _playerPrefsTutorialTutorialStoryReward = "TutorialStoryReward";
}

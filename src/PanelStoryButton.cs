using UnityEngine;

/// <summary>
/// The story button's prefs key; the button is not in this source.
/// </summary>
public class PanelStoryButton : MonoBehaviour
{
	public static readonly string _playerPrefs = "StoryButton";
}

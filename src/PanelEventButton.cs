using UnityEngine;

/// <summary>
/// The event button's prefs key; the button is not in this source.
/// </summary>
public class PanelEventButton : MonoBehaviour
{
	public static readonly string _playerPrefsEventWindowTime = "EventWindowTime";
}

using UnityEngine;

/// <summary>
/// The common tutorial dialog's prefs keys, one per dialog; the panel is not in this source.
/// </summary>
public class PanelCommonTutorialDialog : MonoBehaviour
{
	public static readonly string[] _playerPrefs = new string[] {
		"CommonTutorialDialog0",
		"CommonTutorialDialog1",
		"CommonTutorialDialog2",
	};
}

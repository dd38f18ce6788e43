using UnityEngine;

/// <summary>
/// The mop-up panel's prefs key; the panel is not in this source.
/// </summary>
public class PanelMopUp : MonoBehaviour
{
	public static readonly string _playerPrefsMopUpHowToPlay = "MopUpHowToPlay";
}

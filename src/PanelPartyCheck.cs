using UnityEngine;

/// <summary>
/// The party check panel's prefs key; the panel is not in this source.
/// </summary>
public class PanelPartyCheck : MonoBehaviour
{
	public static readonly string _playerPrefsDramaSkip = "DramaSkip";
}

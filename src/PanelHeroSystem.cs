using UnityEngine;

/// <summary>
/// The hero system panel's prefs key; the panel is not in this source.
/// </summary>
public class PanelHeroSystem : MonoBehaviour
{
	public static readonly string playerPrefHeroSystemOpen = "HeroSystemOpen";
}

using UnityEngine;

/// <summary>
/// A menu item; the scenes already visited, whose new marks are gone, are kept in prefs.
/// </summary>
public class CommonMenuItem : MonoBehaviour
{
	private static readonly string GoneScenePrefs = "MenuGoneScene";

	public static void ClearAllGoneScene()
	{
		if ( PlayerPrefs.HasKey( GoneScenePrefs ) ) {
			PlayerPrefs.DeleteKey( GoneScenePrefs );
		}
	}
}

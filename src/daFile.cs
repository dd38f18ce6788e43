using UnityEngine;

/// <summary>
/// Files: the prefs key of the advice to download the bundles.
/// </summary>
public class daFile
{
	private static readonly string AdviceBundleDownloadPrefs = "AdviceBundleDownload";

	public static void ClearPrefsAdviceBundleDownload()
	{
		if ( PlayerPrefs.HasKey( AdviceBundleDownloadPrefs ) ) {
			PlayerPrefs.DeleteKey( AdviceBundleDownloadPrefs );
		}
	}
}

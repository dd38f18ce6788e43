using UnityEngine;

/// <summary>
/// The sortie entrance's prefs key; the panel is not in this source.
/// </summary>
public class PanelSortieEntrance : MonoBehaviour
{
	public static readonly string SortieFirstTutorialReadPrefsName = "SortieFirstTutorialRead";
}

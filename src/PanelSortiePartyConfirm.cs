using UnityEngine;

/// <summary>
/// The sortie party check's prefs key; the panel is not in this source.
/// </summary>
public class PanelSortiePartyConfirm : MonoBehaviour
{
	public static readonly string chainNewRecordKey = "ChainNewRecord";
}

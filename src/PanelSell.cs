using UnityEngine;

/// <summary>
/// The sell screen's statics; the screen is not in this source.
/// </summary>
public class PanelSell : MonoBehaviour
{
	public static bool isBeginCharaSell;		// the screen opens on selling characters
}

using UnityEngine;

/// <summary>
/// The option screen's statics; the screen is not in this source.
/// </summary>
public class SeqOption : MonoBehaviour
{
	private static int _selectedTab;		// the tab shown when the screen opens again

	public static void ClearStaticValues()
	{
		_selectedTab = 0;
	}
}

using UnityEngine;

/// <summary>
/// The map tutorial's pointer: shown while the tutorial runs, gone once the player taps.
/// </summary>
public class PanelMapTutorial : MonoBehaviour
{
	public void OnTapGUI()
	{
		gameObject.SetActive( false );
	}
}

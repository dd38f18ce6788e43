using UnityEngine;

/// <summary>
/// Account transfer: an ID and a password that the server checks.
/// </summary>
public class PanelTransAccount : MonoBehaviour
{
	public void Initialize( GameObject owner )
	{
	}
}

using UnityEngine;

/// <summary>
/// The terms of use, to accept or decline.
/// </summary>
public class PanelAgreement : MonoBehaviour
{
	public void Initialize( GameObject owner )
	{
	}
}

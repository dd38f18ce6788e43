using UnityEngine;

/// <summary>
/// The common menu panel of the screens.
/// </summary>
public class PanelCommonMenu : MonoBehaviour
{
}

using UnityEngine;

public class PanelAreaMap : MonoBehaviour
{
	public static bool _setRouteOpenEffect;
}

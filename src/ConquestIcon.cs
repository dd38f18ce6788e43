using UnityEngine;

/// <summary>
/// The conquest event's icon on the map, with its information balloon.
/// </summary>
public class ConquestIcon : MonoBehaviour
{
	[SerializeField] private GameObject _infomation = null;

	public void ShowInfomation( bool show )
	{
		_infomation.SetActive( show );
	}
}

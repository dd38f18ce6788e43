using UnityEngine;

/// <summary>
/// What every map shows: the player's level and AP, and the event banners of each map.
/// </summary>
public class PanelMapCommon : MonoBehaviour
{
	public enum ObjectType
	{
		GameInfo,
		EventBanner_HomeV1,
		EventBanner_HomeV3,
		EventBanner_Area,
		EventBanner_Town,
	}

	[SerializeField] private GameObject[] _objects = null;		// by ObjectType

	public void SetObjectActive( ObjectType type, bool active )
	{
		_objects[ (int)type ].SetActive( active );
	}

	private void Update()
	{
		daPlayer player = DataManager.user.player;
		_objects[ (int)ObjectType.GameInfo ].GetComponent<UILabel>().text = "Lv" + player.lv + " AP " + player.staminaNow + "/" + player.staminaMax;
	}
}

using UnityEngine;

/// <summary>
/// A town of the area map: its name and its quests. A quest tapped goes to the area map's AP
/// check.
/// </summary>
public class PanelTown : MonoBehaviour
{
	public enum LastMode
	{
		None,
		AfterQuest,		// the town was left for a quest
	}

	public static bool _setQuestEffect;
	public static LastMode lastMode = LastMode.None;

	[SerializeField] private UILabel _townName = null;
	[SerializeField] private GameObject _questList = null;

	private PanelAreaMap _areaMap;
	private int _areaId;
	private int _townId;

	public void Initialize( PanelAreaMap areaMap, daAreaInfo area, int townId )
	{
		_areaMap = areaMap;
		_areaId = area.areaId;
		_townId = townId;
		daPlaceInfo place = area.getPlace( townId );
		_townName.text = place != null ? place.name : string.Empty;
		foreach ( QuestDigest quest in DataManager.quest.digests ) {
			if ( IsTownQuest( quest ) ) {
				UILabel label = NGUITools.AddChild<UILabel>( _questList );
				label.name = "Quest" + quest.quest_id;
				label.text = quest.name;
			}
		}
	}

	private bool IsTownQuest( QuestDigest quest )
	{
		return quest != null && !quest.isRouteQuest && quest.area_id == _areaId && quest.place_id == _townId;
	}

	public void Dismiss( bool immediate )
	{
		NGUITools.Destroy( gameObject );
	}

	private void OnSelectQuest( int questId )
	{
		QuestDigest quest = DataManager.quest.findDigest( questId );
		if ( IsTownQuest( quest ) && _areaMap.GetState() == PanelAreaMap.AreaMapState.Update ) {
			_areaMap.SelectQuest( quest );
		}
	}
}

/*
 * Lists the given bosses and the quests of the given area as labels, then records taps in two
 * fields that the caller polls through IsRaidSelected and the two getters. A boss choice and a
 * quest choice are kept apart, so both can be set at once.
 */
using UnityEngine;

/// <summary>
/// The raid area's choice: a raid boss the player has found, or one of the area's quests.
/// </summary>
public class PanelRaid : MonoBehaviour
{
	[SerializeField] private GameObject _bossList = null;
	[SerializeField] private GameObject _questList = null;

	private RaidInfo[] _bosses;
	private int _areaId;
	private RaidInfo _selectedBoss;
	private QuestDigest _selectedQuest;

	public void Initialize( RaidInfo[] bosses, int areaId )
	{
		_bosses = bosses;
		_areaId = areaId;
		foreach ( RaidInfo boss in bosses ) {
			UILabel label = NGUITools.AddChild<UILabel>( _bossList );
			label.name = "Boss" + boss.boss_id;
			label.text = boss.name + " Lv" + boss.lv;
		}
		foreach ( QuestDigest quest in DataManager.quest.digests ) {
			if ( quest.area_id == areaId ) {
				UILabel label = NGUITools.AddChild<UILabel>( _questList );
				label.name = "Quest" + quest.quest_id;
				label.text = quest.name;
			}
		}
	}

	public bool IsRaidSelected()
	{
		return _selectedBoss != null || _selectedQuest != null;
	}

	public RaidInfo GetSelectedRaidBossInfo()
	{
		return _selectedBoss;
	}

	public QuestDigest GetSelectedQuest()
	{
		return _selectedQuest;
	}

	private void OnSelectBoss( int bossId )
	{
		// An id not in the list gives null and clears a boss chosen before.
		_selectedBoss = System.Array.Find( _bosses, b => b.boss_id == bossId );
	}

	private void OnSelectQuest( int questId )
	{
		QuestDigest quest = DataManager.quest.findDigest( questId );
		// A quest from another area, or an unknown id, leaves the previous choice in place.
		if ( quest != null && quest.area_id == _areaId ) {
			_selectedQuest = quest;
		}
	}
}

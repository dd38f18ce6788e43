using UnityEngine;

/// <summary>
/// An area's map: its landmarks (the towns), route quests, treasures and route rewards. A tap
/// becomes the state the map sequence reads; ClearSelectedState makes it wait for the next.
/// </summary>
public class PanelAreaMap : MonoBehaviour
{
	public enum AreaMapState
	{
		SelectLandmark,
		CardNumOver,
		CheckAP,
		SelectBattleTarget,
		TreasureGet,
		RouteRewardGet,
		Update,
	}

	public static bool _setRouteOpenEffect;

	[SerializeField] private GameObject _map = null;		// moved to bring the focus to the centre
	[SerializeField] private UILabel _areaName = null;
	[SerializeField] private UILabel _focus = null;

	private daAreaInfo _area;
	private AreaMapState _state = AreaMapState.Update;
	private int _selectedLandmark = -1;
	private QuestDigest _selectedQuest;
	private ItemDetail _earnedItem;
	private daPlaceReward _placeReward;

	public void Initialize( daAreaInfo area )
	{
		_area = area;
		_areaName.text = area.name;
		foreach ( daPlaceInfo place in area.places ) {
			AddLabel( "Landmark" + place.placeId, place.name );
			if ( place.treasure != null ) AddLabel( "Treasure" + place.placeId, "寶箱" );
			if ( place.reward != null ) AddLabel( "Reward" + place.placeId, "路線獎勵" );
		}
		foreach ( QuestDigest quest in DataManager.quest.digests ) {
			if ( quest.area_id == area.areaId && quest.isRouteQuest ) AddLabel( "Quest" + quest.quest_id, quest.name );
		}
	}

	private void AddLabel( string name, string text )
	{
		UILabel label = NGUITools.AddChild<UILabel>( _map );
		label.name = name;
		label.text = text;
	}

	public AreaMapState GetState()
	{
		return _state;
	}

	public int GetSelectedLandmark()
	{
		return _selectedLandmark;
	}

	public QuestDigest GetSelectedQuest()
	{
		return _selectedQuest;
	}

	public ItemDetail GetEarnedItem()
	{
		return _earnedItem;
	}

	public daPlaceReward GetPlaceReward()
	{
		return _placeReward;
	}

	public void ClearSelectedState()
	{
		_state = AreaMapState.Update;
		_selectedLandmark = -1;
		_selectedQuest = null;
	}

	/// <summary>
	/// The quest asks for the AP check.
	/// </summary>
	public void SelectQuest( QuestDigest quest )
	{
		_selectedQuest = quest;
		_state = AreaMapState.CheckAP;
	}

	/// <summary>
	/// AP is enough: the quest is the battle target.
	/// </summary>
	public void ExecTarget()
	{
		_state = AreaMapState.SelectBattleTarget;
	}

	/// <summary>
	/// AP is short: the recovery choice is open, and the map waits.
	/// </summary>
	public void SelectItem()
	{
		_state = AreaMapState.Update;
	}

	public void SetFocus( Vector3 pos )
	{
		_map.transform.localPosition = new Vector3( -pos.x, -pos.y, 0f );
		daPlaceInfo place = _area.places.Find( p => p.x == pos.x && p.y == pos.y );
		_focus.text = place != null ? place.name : string.Empty;
	}

	public void Dismiss()
	{
		NGUITools.Destroy( gameObject );
	}

	private void OnSelectLandmark( int placeId )
	{
		if ( _state == AreaMapState.Update && _area.getPlace( placeId ) != null ) {
			_selectedLandmark = placeId;
			daPlayer player = DataManager.user.player;
			_state = player.card.Length >= player.cardMax ? AreaMapState.CardNumOver : AreaMapState.SelectLandmark;
		}
	}

	// A route quest; the quests of a place are chosen in its town.
	private void OnSelectQuest( int questId )
	{
		QuestDigest quest = DataManager.quest.findDigest( questId );
		if ( _state == AreaMapState.Update && quest != null && quest.area_id == _area.areaId ) {
			SelectQuest( quest );
		}
	}

	private void OnSelectTreasure( int placeId )
	{
		Receive( placeId, "Treasure", p => p.treasure != null, DataManager.accessor.openTreasure, p => {
			_earnedItem = p.treasure;
			p.treasure = null;
			return AreaMapState.TreasureGet;
		} );
	}

	private void OnSelectReward( int placeId )
	{
		Receive( placeId, "Reward", p => p.reward != null, DataManager.accessor.receivePlaceReward, p => {
			_placeReward = p.reward;
			p.reward = null;
			return AreaMapState.RouteRewardGet;
		} );
	}

	// A place's treasure or reward, received on the server: its marker goes and the state tells it.
	private void Receive( int placeId, string marker, System.Func<daPlaceInfo, bool> has,
						  System.Action<System.Action<DP_RESULT>, int, int> request, System.Func<daPlaceInfo, AreaMapState> take )
	{
		daPlaceInfo place = _area.getPlace( placeId );
		if ( _state != AreaMapState.Update || place == null || !has( place ) ) return;
		SequenceManager.ShowProgressIcon( true );
		request( ( DP_RESULT result ) => {
			SequenceManager.ShowProgressIcon( false );
			if ( this.IsDestroyedWithAssert() || result != DP_RESULT.OK ) return;
			Destroy( _map.transform.Find( marker + placeId ).gameObject );
			_state = take( place );
		}, _area.areaId, placeId );
	}
}

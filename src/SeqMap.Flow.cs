/*
 * Runs the map sequence as a small state machine. Start sets up the status check and the common
 * panel, may move the saved map position to the town of the quest just played, and builds the map.
 * Update only acts in SelectQuest while no status window is shown: it runs the pending notices
 * first, then the back button, then polls the world or area map. Changing maps goes through
 * CreateMap, which clears the current choices and builds panels from the static position. Starting
 * a quest goes from the helper list to ExecQuest, then to the server entry, then to the drama or
 * the battle.
 */
using UnityEngine;

/// <summary>
/// The map sequence: the world map, an area map and its towns, the quest start.
/// </summary>
public partial class SeqMap : MonoBehaviour
{
	/// <summary>
	/// Only SelectQuest lets Update and the exit button act. FadeWait covers server calls and
	/// leaving the sequence, and InfoWait covers an open dialog or helper list.
	/// </summary>
	private enum MapSeqState
	{
		SelectQuest,
		InfoWait,
		FadeWait,
		Max,
	}

	private enum TownExecMode
	{
		Quest,
		Raid,
	}

	[SerializeField] private PanelMapTutorial _mapTutorial = null;
	[SerializeField] private UIButton _btnExit = null;
	[SerializeField] private UIButton _btnCharaQuest = null;
	[SerializeField] private GameObject[] _homeSideButtons = null;

	private MapSeqState _state = MapSeqState.SelectQuest;
	private bool _showNextMainInfo;
	private bool _showNextSideInfo;
	private bool _showNextChainInfo;
	private bool _showNextCoverInfo;

	private CommonStatusCheck _statusCheck;
	private PanelMapCommon _panelMapCommon;
	private PanelCommonDialog _commonDialog;
	private PanelHome _panelWorldMap;
	private PanelAreaMap _panelAreaMap;
	private PanelTown _panelTown;
	private PanelRaid _panelRaid;
	private PanelHelperSelect _panelHelperSelect;

	// The event parts of the map (subjugation, mop-up, casino, vortex, total war, conquest, EXP
	// campaign) are not in this source: these stay null.
	private MonoBehaviour _panelTouha;
	private PanelMopUp _panelMopUp;
	private MonoBehaviour _casinoState;
	private MonoBehaviour _casinoInfo;
	private MonoBehaviour _uzu;
	private PanelTotalWar _panelTotalWar;
	private MonoBehaviour _areaConquestState;
	private ConquestIcon _conquestIcon;
	private MonoBehaviour _expUpIcon;

	private bool _isArea;
	private QuestDigest _selectedQuest;
	private RaidInfo _selectedRaidInfo;
	private object _selectedConquest;
	private TotalWarTargetInfo _selectedTotalWarTargetInfo;
	private UzuSelectedInfo _selectedUzu;
	private int _selectedQuestId = -1;
	private TownExecMode _execMode = TownExecMode.Quest;
	private int _uzuTownID = -1;
	/// <summary>
	/// The static keeps the last played quest already handled, so reopening the sequence for the
	/// same quest object moves the map and shows the notices only once.
	/// </summary>
	private static QuestDigest _placedQuest;

	/// <summary>
	/// The towns of a pending raid area are raid towns.
	/// </summary>
	private bool isRaidTown
	{
		// A goRaidArea of 0 or less means no raid is pending. With goRaidArea 5 and area 5
		// current, the area's towns count as raid towns.
		get { return DataManager.clientData.goRaidArea > 0 && DataManager.clientData.goRaidArea == _currentAreaID; }
	}

	private bool isMopupEventArea
	{
		get { return DataManager.gameinfo.cover.is_mop_up && DataManager.gameinfo.cover.area_id == _currentAreaID; }
	}

	private void Start()
	{
		_statusCheck = gameObject.AddComponent<CommonStatusCheck>();
		_statusCheck.OnCommonStatusCheckExec += () => SequenceManager.ChangeSequence( "UzuHome" );
		_panelMapCommon = AddPanel<PanelMapCommon>( "Panel_MapCommon" );
		_mapTutorial.gameObject.SetActive( SequenceManager.IsTutorial() );
		_isArea = DataManager.gameinfo.cover.town_id <= 0;

		// Once for the quest a reply reports: back from it with no map chosen, the map opens in the
		// quest's town; back from a route quest, in the route's end town.
		QuestDigest played = DataManager.quest.lastPlayedQuest;
		if ( played != null && played != _placedQuest ) {
			_placedQuest = played;
			if ( _currentAreaID < 0 || played.isRouteQuest ) {
				_currentAreaID = played.area_id;
				_currentTownID = played.isRouteQuest ? played.to : played.place_id;
				_currentMapType = MapType.Town;
			}
			// All four notices are queued here, and Update shows them in a later frame.
			_showNextMainInfo = true;
			_showNextSideInfo = true;
			_showNextChainInfo = true;
			_showNextCoverInfo = true;
		}
		// The map built is the one the statics name, which may be the town chosen just above.
		CreateMap( MapType.World );
	}

	private void Update()
	{
		// Nothing runs while another state is active or a status window is shown.
		if ( _state != MapSeqState.SelectQuest || _statusCheck.IsDispWindow() ) {
			return;
		}
		if ( _showNextMainInfo ) InformNextMain();
		// The state is checked again before each step. Once one step leaves SelectQuest, the
		// remaining steps and all input wait for a later frame.
		if ( _state == MapSeqState.SelectQuest && _showNextSideInfo ) InfoNextSide();
		if ( _state == MapSeqState.SelectQuest && _showNextChainInfo ) InfoNextChain();
		if ( _state == MapSeqState.SelectQuest && _showNextCoverInfo ) InformNextCoverEvent();
		if ( _state != MapSeqState.SelectQuest ) {
			return;
		}

		// The back button is checked before any map polling, so a press on it wins over a map tap
		// in the same frame.
		if ( SequenceManager.PollBackButton() ) {
			Exit();
		} else if ( _panelWorldMap != null ) {
			UpdateWorldMap( _panelWorldMap.GetState() );
		} else if ( _panelAreaMap != null ) {
			UpdateAreaMap( _panelAreaMap.GetState() );
		}
	}

	private void CreateCommonDialog()
	{
		// The dialog is made on first need. ShowEarned clears the field once the dialog is
		// dismissed, so the next message makes a new one.
		if ( _commonDialog == null ) {
			GameObject obj = NGUITools.AddChild( gameObject, Resources.Load<GameObject>( "2D/Prefab/Common/Panel_Common" ) );
			_commonDialog = obj.GetComponent<PanelCommonDialog>();
		}
	}

	/// <summary>
	/// Builds the map the statics name; left is the map just left.
	/// </summary>
	private void CreateMap( MapType left )
	{
		// The choices made on the previous map are cleared on every map change.
		checkRefreshTmpData();
		if ( _currentMapType == MapType.World ) {
			if ( _panelAreaMap != null ) {
				NGUITools.Destroy( _panelAreaMap.gameObject );
				_panelAreaMap = null;
			}
			_panelWorldMap = AddPanel<PanelHome>( "Panel_Home" );
			_panelWorldMap.Initialize();
		} else {
			daAreaInfo area = DataManager.map.getAreaInfo( _currentAreaID );
			// The area panel is created and initialized only once. A panel that already exists
			// keeps the area it was built with.
			if ( _panelAreaMap == null ) {
				_panelAreaMap = AddPanel<PanelAreaMap>( "Panel_AreaMap" );
				_panelAreaMap.Initialize( area );
			}
			_panelAreaMap.ClearSelectedState();
			// This is the vortex town of the current area, or -1 when the vortex is closed or lies
			// in another area.
			_uzuTownID = ( daUzu.IsUzuOpen() && DataManager.Uzu.area == _currentAreaID ) ? DataManager.Uzu.town : -1;
			if ( _currentMapType == MapType.Town && _currentTownID == _uzuTownID ) {
				// The vortex takes a challenge key; the map stays on the area.
				_currentMapType = MapType.Area;
				_currentTownID = -1;
				// Entering the vortex takes one challenge key. Without one, the status check
				// handles the shortage.
				if ( _statusCheck.IsEnoughUzuChallengeKey( 1 ) ) {
					SequenceManager.ChangeSequence( "UzuHome" );
				} else {
					_statusCheck.NotEnoughUzuChallengeKey( 1 );
				}
			}
			if ( _currentMapType == MapType.Town ) {
				// The area panel is hidden, not destroyed, so leaving the town can show it again.
				_panelAreaMap.gameObject.SetActive( false );
				_panelTown = AddPanel<PanelTown>( "Panel_Town" );
				_panelTown.Initialize( _panelAreaMap, area, _currentTownID );
			} else {
				_panelAreaMap.gameObject.SetActive( true );
			}
		}
		bool world = _currentMapType == MapType.World;
		// The exit and character quest buttons show only on the area map. The home side buttons
		// show only on the world map.
		_btnExit.cachedGameObject.SetActive( _currentMapType == MapType.Area );
		_btnCharaQuest.cachedGameObject.SetActive( _currentMapType == MapType.Area );
		SetHomeSideButtonActive( world, world, world, world, world );
		_panelMapCommon.SetObjectActive( PanelMapCommon.ObjectType.GameInfo, true );
		_panelMapCommon.SetObjectActive( PanelMapCommon.ObjectType.EventBanner_HomeV3, world );
		_panelMapCommon.SetObjectActive( PanelMapCommon.ObjectType.EventBanner_Area, _currentMapType == MapType.Area );
		_panelMapCommon.SetObjectActive( PanelMapCommon.ObjectType.EventBanner_Town, _currentMapType == MapType.Town );
		// Every map build ends back in SelectQuest, so map input is accepted again.
		_state = MapSeqState.SelectQuest;
	}

	private T AddPanel<T>( string prefab ) where T : Component
	{
		// Panels are loaded from 2D/Prefab/Map/ and parented to this object. The result is null if
		// the prefab has no T component.
		GameObject obj = NGUITools.AddChild( gameObject, Resources.Load<GameObject>( "2D/Prefab/Map/" + prefab ) );
		return obj.GetComponent<T>();
	}

	/// <summary>
	/// Leaves the town for its area, or the area for the world map.
	/// </summary>
	private void Exit()
	{
		// A town steps back to its area, keeping the area ID. An area steps back to the world map
		// and clears the area ID. On the world map nothing happens.
		if ( _currentMapType == MapType.Town ) {
			if ( _panelTown != null ) {
				_panelTown.Dismiss( true );
				_panelTown = null;
			}
			_currentMapType = MapType.Area;
			_currentTownID = -1;
			CreateMap( MapType.Town );
		} else if ( _currentMapType == MapType.Area ) {
			_currentMapType = MapType.World;
			_currentAreaID = -1;
			CreateMap( MapType.Area );
		}
	}

	private void OnClickExit()
	{
		// The exit button does nothing outside SelectQuest.
		if ( _state == MapSeqState.SelectQuest ) {
			SoundManager.GetSePlayer().PlaySE( "SE_CANCEL" );
			Exit();
		}
	}

	/// <summary>
	/// The choices of the map left behind are dropped.
	/// </summary>
	private void checkRefreshTmpData()
	{
		_selectedQuest = null;
		_selectedRaidInfo = null;
		_selectedConquest = null;
		_selectedTotalWarTargetInfo = null;
		_selectedUzu = null;
		_selectedQuestId = -1;
	}

	private void SetHomeSideButtonActive( bool b0, bool b1, bool b2, bool b3, bool b4 )
	{
		bool[] active = new bool[] { b0, b1, b2, b3, b4 };
		// Only as many buttons as both arrays cover are set, so extra buttons keep their state.
		for ( int i = 0; i < _homeSideButtons.Length && i < active.Length; ++i ) {
			_homeSideButtons[ i ].SetActive( active[ i ] );
		}
	}

	private bool CheckAP( int stamina )
	{
		// The chosen quest goes along with the AP check, so the status check can hand it back
		// through OnTouchQuest.
		return _statusCheck.CheckAP( stamina, _selectedQuest );
	}

	private void SetCardNumOverWarning()
	{
		_statusCheck.SetCardNumOverWarning();
	}

	/// <summary>
	/// CommonStatusCheck sends the quest again once AP is recovered: it is chosen again.
	/// </summary>
	private void OnTouchQuest( QuestDigest digest )
	{
		if ( _panelAreaMap != null && digest != null ) {
			_panelAreaMap.SelectQuest( digest );
		}
	}

	/// <summary>
	/// The helpers the server offers for the quest or raid chosen.
	/// </summary>
	private void CreateHelperSelect()
	{
		// FadeWait stops Update from acting while the helper list is fetched.
		_state = MapSeqState.FadeWait;
		SequenceManager.ShowProgressIcon( true );
		DataManager.accessor.getHelperList( ( DP_RESULT result ) => {
			SequenceManager.ShowProgressIcon( false );
			if ( this.IsDestroyedWithAssert() ) return;
			if ( result != DP_RESULT.OK ) {
				// A failed fetch throws an exception with the message ReturnToTitle.
				throw new System.Exception( "ReturnToTitle" );
			}
			_panelHelperSelect = AddPanel<PanelHelperSelect>( "Panel_HelperSelect" );
			_state = MapSeqState.InfoWait;
			_panelHelperSelect.Initialize( DataManager.battle.helpers, ( HelperData helper ) => {
				// A pick is ignored unless the state is InfoWait. ExecQuest leaves InfoWait, so a
				// second tap is dropped.
				if ( _state != MapSeqState.InfoWait ) return;
				SoundManager.GetSePlayer().PlaySE( "SE_FIX" );
				PanelTown.lastMode = PanelTown.LastMode.AfterQuest;
				DataManager.battle.selectedHelper = helper;
				ExecQuest();
			} );
		}, _selectedQuestId );
	}

	/// <summary>
	/// Enters the chosen quest on the server, then its drama or battle; a raid goes to its battle.
	/// </summary>
	private void ExecQuest()
	{
		// A raid needs one soul. ExecQuest is passed along so that it can run again after the
		// check.
		if ( _execMode == TownExecMode.Raid && !_statusCheck.CheckSoul( 1, ExecQuest ) ) {
			return;
		}
		_state = MapSeqState.FadeWait;
		if ( _execMode == TownExecMode.Raid ) {
			DataManager.clientData.lastPlayedRaidInfo = _selectedRaidInfo;
			// Clearing goRaidArea makes isRaidTown false from now on.
			DataManager.clientData.goRaidArea = 0;
			SequenceManager.ChangeSequence( SequenceManager.ChangePattern.Battle );
			return;
		}
		HelperData helper = DataManager.battle.selectedHelper;
		// The index is the helper's position in the offered list, or -1 when no helper was chosen
		// or the helper is not in the list.
		int helperIdx = helper != null ? System.Array.IndexOf( DataManager.battle.helpers, helper ) : -1;
		SequenceManager.ShowProgressIcon( true );
		DataManager.accessor.questEntry( ( DP_RESULT result ) => {
			SequenceManager.ShowProgressIcon( false );
			if ( result != DP_RESULT.OK ) {
				throw new System.Exception( "ReturnToTitle" );
			}
			// These flags are set for the next visit to the map.
			PanelTown._setQuestEffect = true;
			PanelAreaMap._setRouteOpenEffect = true;
			// A quest with a drama plays it first. The drama is marked as coming before the
			// battle.
			if ( DataManager.battle.hasDrama ) {
				SeqEvent.SetDramaInfo( DataManager.battle.drama.dramaID, DataManager.battle.drama.chapter, false, DataManager.battle.drama );
				SequenceManager.ChangeSequence( "Event", TransitionType.FadeWait );
			} else {
				SequenceManager.ChangeSequence( SequenceManager.ChangePattern.Battle );
			}
		}, _selectedQuest.type, _selectedQuest.quest_id, helperIdx );
	}

	/// <summary>
	/// The raid bosses the player has found, to choose one.
	/// </summary>
	private void SelectRaidBoss()
	{
		_panelRaid = AddPanel<PanelRaid>( "Panel_Raid" );
		_panelRaid.Initialize( DataManager.raid.bosses, DataManager.clientData.goRaidArea );
	}

	private void OpenTreasureBox( ItemDetail treasure )
	{
		ShowEarned( "打開了寶箱！\n" + DataManager.item.GetName( treasure.id ) + " ×" + treasure.num );
	}

	private void SetRewardGetEffect( daPlaceReward reward )
	{
		ShowEarned( "獲得了路線獎勵！\n" + DataManager.item.GetName( reward.item_id ) + " ×" + reward.num );
	}

	private void ShowEarned( string message )
	{
		// The map stays in InfoWait until OK is tapped. Then the dialog is dismissed, the area map
		// selection is cleared and SelectQuest returns, so an area map must exist at that point.
		_state = MapSeqState.InfoWait;
		SoundManager.GetSePlayer().PlaySE( "SE_GET" );
		CreateCommonDialog();
		_commonDialog.SetCommonDialog( ( bool ret ) => {
			if ( this.IsDestroyedWithAssert() ) return;
			SoundManager.GetSePlayer().PlaySE( "SE_TOUCH" );
			_commonDialog.Dismiss();
			_commonDialog = null;
			_panelAreaMap.ClearSelectedState();
			_state = MapSeqState.SelectQuest;
		}, PanelCommonDialog.TitleType.None, string.Empty, message, true, false, false );
		_commonDialog.SetOKButtonTxt( "OK" );
	}
}

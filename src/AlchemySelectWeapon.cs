using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The list of weapon cards to choose alchemy materials from, one item per weapon ID. Tapping an
/// item opens the window that sets how many cards of that ID are used.
/// </summary>
public class AlchemySelectWeapon : MonoBehaviour
{
	/// <summary>
	/// One alchemy uses this many weapon cards.
	/// </summary>
	public const int MaterialNum = 5;

	private const PartyManager.ListType ListType = PartyManager.ListType.WeaponEvoList;

	[SerializeField] private GameObject _list = null;
	[SerializeField] private GameObject _sortFilter = null;
	[SerializeField] private GameObject _selectNumWindow = null;
	[SerializeField] private UILabel _selectedNum = null;

	private GameObject _owner;
	private PanelCommonEdge _edge;
	private PartyManager _partyManager;
	private AlchemyEventData _eventData;
	private List<PanelArcanaBox.SelectedArcana> _selected = new List<PanelArcanaBox.SelectedArcana>();
	private List<PanelArcanaBox.SelectedArcana> _selectedAtBringIn = new List<PanelArcanaBox.SelectedArcana>();
	private ArcanaItem _numTarget;
	private bool _showStatus;

	private void Awake()
	{
		_sortFilter.SetActive( false );
		_selectNumWindow.SetActive( false );
	}

	public void Initialize( GameObject owner, PanelCommonEdge edge, PartyManager partyManager, CardResourceManager resourceManager )
	{
		_owner = owner;
		_edge = edge;
		_partyManager = partyManager;
	}

	public void SetEventData( AlchemyEventData data )
	{
		_eventData = data;
	}

	public List<PanelArcanaBox.SelectedArcana> GetSelectedArcana()
	{
		return new List<PanelArcanaBox.SelectedArcana>( _selected );
	}

	public void BringIn()
	{
		_selectedAtBringIn = GetSelectedArcana();
		CreateList();
		_edge.SetObjectActive( PanelCommonEdge.ObjectType.Close, false );
		_edge.SetObjectActive( PanelCommonEdge.ObjectType.Back, true );
		_edge.SetObjectActive( PanelCommonEdge.ObjectType.Sort, true );
		_edge.SetObjectActive( PanelCommonEdge.ObjectType.SwitchState, true );
		_owner.SendMessage( "DoneTweenCharaList" );
	}

	/// <summary>
	/// Weapon cards out of the party and unlocked, grouped by ID in the saved sort order.
	/// </summary>
	private void CreateList()
	{
		foreach ( Transform child in _list.transform ) {
			Destroy( child.gameObject );
		}
		List<MemberData> members = _partyManager.GetComposeResourceList( ListType, _partyManager.LoadCardSortType( ListType ), _partyManager.LoadCardSortOrder( ListType ),
			_partyManager.LoadCardFilterList( ListType ), _partyManager.LoadCardFilterHomeList( ListType ), _partyManager.LoadCardFilterAbilityList( ListType ) );
		Dictionary<int, ArcanaItem> items = new Dictionary<int, ArcanaItem>();
		foreach ( MemberData member in members ?? new List<MemberData>() ) {
			CardInfo card = member._cardInfo;
			if ( card.type != MasterDataTable.CommonRewardType.weapon || card.isLock ) {
				continue;
			}
			if ( items.ContainsKey( card.ID ) ) {
				items[ card.ID ].num++;
				continue;
			}
			GameObject go = new GameObject( "Arcana" + card.ID );
			go.transform.SetParent( _list.transform, false );
			items[ card.ID ] = go.AddComponent<ArcanaItem>();
			items[ card.ID ].Initialize( gameObject, card, 1 );
		}
		foreach ( ArcanaItem item in items.Values ) {
			item.SetText( _showStatus );
		}
		_selectedNum.text = "素材 " + GetSelectedTotal() + "/" + MaterialNum;
	}

	private int GetSelectedTotal()
	{
		int total = 0;
		foreach ( PanelArcanaBox.SelectedArcana arcana in _selected ) {
			total += arcana.selectedNum;
		}
		return total;
	}

	private void OnClickArcana( ArcanaItem item )
	{
		_numTarget = item;
		_selectNumWindow.SetActive( true );
	}

	/// <summary>
	/// The count window's decision: uses that many cards of the item's ID, as far as it has cards
	/// and the materials are not full; 0 drops the ID.
	/// </summary>
	private void SetSelectNum( int num )
	{
		if ( !IsSelectNumWindow() ) {
			return;
		}
		int index = _selected.FindIndex( a => a.arcana.ID == _numTarget.cardInfo.ID );
		int others = GetSelectedTotal() - ( index >= 0 ? _selected[ index ].selectedNum : 0 );
		num = Math.Max( 0, Math.Min( num, Math.Min( _numTarget.num, MaterialNum - others ) ) );
		PanelArcanaBox.SelectedArcana chosen = new PanelArcanaBox.SelectedArcana { arcana = _numTarget.cardInfo, selectedNum = num };
		if ( index >= 0 && num > 0 ) {
			_selected[ index ] = chosen;
		} else if ( index >= 0 ) {
			_selected.RemoveAt( index );
		} else if ( num > 0 ) {
			_selected.Add( chosen );
		}
		CloseSelectNum();
		_selectedNum.text = "素材 " + GetSelectedTotal() + "/" + MaterialNum;
	}

	private void CloseSelectNum()
	{
		_numTarget = null;
		_selectNumWindow.SetActive( false );
	}

	private void ShowCardInfo( ArcanaItem item )
	{
		_owner.SendMessage( "ShowCardInfo", item );
	}

	private void OnClickSortFilterClose()
	{
		_sortFilter.SetActive( false );
	}

	/// <summary>
	/// The sort window's choice, kept for this list.
	/// </summary>
	private void OnSelectSort( PartyManager.SortType sort )
	{
		_partyManager.SaveCardSortType( ListType, sort );
		_sortFilter.SetActive( false );
		CreateList();
	}

	public bool IsSortFilterOpen()
	{
		return _sortFilter.activeSelf;
	}

	public bool IsSelectNumWindow()
	{
		return _selectNumWindow.activeSelf;
	}

	public bool IsBackButtonEnable()
	{
		return _edge.IsObjectActive( PanelCommonEdge.ObjectType.Back ) && _edge.IsObjectEnable( PanelCommonEdge.ObjectType.Back );
	}

	public bool IsDecideButtonEnable()
	{
		return GetSelectedTotal() == MaterialNum;
	}

	/// <summary>
	/// The decide button: with the materials full, reports the choice to the owner.
	/// </summary>
	public void Execute()
	{
		if ( IsDecideButtonEnable() ) {
			_owner.SendMessage( "DecideFromSelectWeapon" );
		}
	}

	/// <summary>
	/// Leaving without deciding drops the changes made since BringIn.
	/// </summary>
	public void TapBack()
	{
		_selected = _selectedAtBringIn;
		_sortFilter.SetActive( false );
		CloseSelectNum();
	}

	public void TapSort()
	{
		_sortFilter.SetActive( true );
	}

	/// <summary>
	/// Switches what the items show.
	/// </summary>
	public void TapSwitchState()
	{
		_showStatus = !_showStatus;
		CreateList();
	}
}

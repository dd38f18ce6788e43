using System;
using UnityEngine;

/// <summary>
/// The recovery choice: the items of its use type that the player holds, with their counts, and
/// spirit stones. The choice is sent back to the owner (RecoverAP, UseStrengthItem, RecoverSoul or
/// RecoverChallengeKey); the panel stays, its window closes.
/// </summary>
public class PanelRecoverSelect : MonoBehaviour
{
	public enum ItemUseType
	{
		Normal,		// AP
		Raid,		// soul
		Uzu,		// challenge keys
	}

	public enum RecoverApItem
	{
		Use_Stone,
		Use_Stamina_01,
		Use_Stamina_02,
		Use_Stamina_03,		// slices, as many as the quest needs
	}

	public enum RecoverSoulItem
	{
		Use_Stone,
		Use_Guts_01,
		Use_Guts_02,
	}

	public enum RecoverChallengeKeyItem
	{
		Use_Stone,
		Use_ChallengeRecover,
	}

	[SerializeField] private GameObject _window = null;		// holds a row per choice

	private GameObject _owner;
	private ItemUseType _type;
	private int _itemUseNum;
	private Action<bool> _onClose;

	/// <summary>
	/// useVal: the AP the quest needs, or the number of recovery items a use takes.
	/// </summary>
	public void Initialize( GameObject owner, ItemUseType type, int useVal )
	{
		_owner = owner;
		_type = type;
		foreach ( Transform row in _window.transform ) {
			Destroy( row.gameObject );
		}
		daPlayer player = DataManager.user.player;
		switch ( type ) {
		case ItemUseType.Normal:
			int cut = DataManager.config.cut_stamina_recover;
			_itemUseNum = ( useVal - player.staminaNow + cut - 1 ) / cut;
			AddItem( RecoverApItem.Use_Stamina_01.ToString(), ItemCode.STAMINA_01, 1 );
			if ( DataManager.cover.isOpen && !DataManager.gameinfo.cover.isPrologue ) {
				AddItem( RecoverApItem.Use_Stamina_02.ToString(), ItemCode.STAMINA_02, 1 );
			}
			AddItem( RecoverApItem.Use_Stamina_03.ToString(), ItemCode.CUT_STAMINA, _itemUseNum );
			break;
		case ItemUseType.Raid:
			_itemUseNum = 1;
			AddItem( RecoverSoulItem.Use_Guts_01.ToString(), ItemCode.GUTS_01, 1 );
			AddItem( RecoverSoulItem.Use_Guts_02.ToString(), ItemCode.GUTS_02, 1 );
			break;
		case ItemUseType.Uzu:
			_itemUseNum = useVal;
			AddItem( RecoverChallengeKeyItem.Use_ChallengeRecover.ToString(), ItemCode.UZU_CHALLENGE_RECOVER, useVal );
			break;
		}
		if ( player.soulStone > 0 ) {
			AddRow( "Use_Stone", "精靈石 ×" + player.soulStone );
		}
	}

	// A row for an item held at least need times.
	private void AddItem( string choice, ItemCode item, int need )
	{
		long num = DataManager.user.player.GetItemNum( item );
		if ( num > 0 && num >= need ) {
			AddRow( choice, DataManager.item.GetName( (int)item ) + " ×" + num );
		}
	}

	private void AddRow( string choice, string text )
	{
		UILabel label = NGUITools.AddChild<UILabel>( _window );
		label.name = choice;
		label.text = text;
	}

	public void BringIn( Action<bool> onClose )
	{
		_onClose = onClose;
		_window.SetActive( true );
	}

	/// <summary>
	/// The slices a use takes.
	/// </summary>
	public int GetItemUseNum()
	{
		return _itemUseNum;
	}

	public bool IsDispWindow()
	{
		return _window.activeSelf;
	}

	private void OnSelectItem( string choice )
	{
		if ( !IsDispWindow() || _window.transform.Find( choice ) == null ) return;
		SoundManager.GetSePlayer().PlaySE( "SE_FIX" );
		Close( true );
		switch ( _type ) {
		case ItemUseType.Normal:
			RecoverApItem item = (RecoverApItem)Enum.Parse( typeof( RecoverApItem ), choice );
			if ( item == RecoverApItem.Use_Stamina_02 ) {
				_owner.SendMessage( "UseStrengthItem", ItemCode.STAMINA_02 );
			} else {
				_owner.SendMessage( "RecoverAP", item );
			}
			break;
		case ItemUseType.Raid:
			_owner.SendMessage( "RecoverSoul", Enum.Parse( typeof( RecoverSoulItem ), choice ) );
			break;
		case ItemUseType.Uzu:
			_owner.SendMessage( "RecoverChallengeKey", Enum.Parse( typeof( RecoverChallengeKeyItem ), choice ) );
			break;
		}
	}

	private void OnClickCancel()
	{
		if ( IsDispWindow() ) {
			SoundManager.GetSePlayer().PlaySE( "SE_CANCEL" );
			Close( false );
		}
	}

	private void Close( bool selected )
	{
		_window.SetActive( false );
		if ( _onClose != null ) {
			_onClose( selected );
		}
	}
}

using System;
using UnityEngine;

/// <summary>
/// The detail panel of one card. Its Exit and Map buttons send OnClickExit and OnClickMap to the
/// owner.
/// </summary>
public class CharaInfo : MonoBehaviour
{
	/// <summary>
	/// The screen the panel is opened from, which sets its side menu.
	/// </summary>
	public enum SideMenuType
	{
		ALCHEMY,
		STATUS_CHANGE,
		Scenario,
	}

	[SerializeField] private UILabel _status = null;
	[SerializeField] private CharaDetailExtra _extra = null;

	private GameObject _owner;
	private Action _onExit;

	public void Initialize( Camera camera, GameObject owner, SideMenuType sideMenuType, GameObject root3D, Action onExit )
	{
		_owner = owner;
		_onExit = onExit;
	}

	public void Show( ArcanaItem item )
	{
		Show( item.cardInfo );
	}

	public void Show( CardInfo card )
	{
		charaParameter chara = DataManager.chara.get( card.ID );
		_status.text = ( chara != null ? chara.name : "No." + card.ID ) + " R" + card.rarity + " Lv" + card.lv + "\nHP" + card.hp + " ATK" + card.atk + " DEF" + card.def;
		_extra.SetCard( card );
		gameObject.SetActive( true );
	}

	public void Hide( bool immediate )
	{
		gameObject.SetActive( false );
	}

	/// <summary>
	/// Drops the panel and what it shows.
	/// </summary>
	public void Destroy()
	{
		Destroy( gameObject );
	}

	private void OnClickExit()
	{
		Hide( false );
		if ( _onExit != null ) {
			_onExit();
		}
		_owner.SendMessage( "OnClickExit" );
	}

	private void OnClickMap()
	{
		_owner.SendMessage( "OnClickMap" );
	}
}

/*
 * Shows the card-limit notice with the held count and the limit, and reports the choice twice: to
 * the select callback on the first tap, and to the close callback when Dismiss runs. A Dismiss
 * before any tap reports Max, the value Initialize resets.
 */
using System;
using UnityEngine;

/// <summary>
/// The card box is full: sell, expand the box, or cancel.
/// </summary>
public class PanelCardNumOver : MonoBehaviour
{
	public enum ExecType
	{
		Sell,
		Expand,
		Cancel,
		Max,
	}

	[SerializeField] private UILabel _message = null;

	private Action<ExecType> _onSelect;
	private Action<ExecType> _onClose;
	private ExecType _selected = ExecType.Max;

	public void Initialize()
	{
		_message.text = "角色持有數已達上限（" + DataManager.user.player.card.Length + "/" + DataManager.user.player.cardMax + "）。\n請出售或擴充角色持有數。";
		_selected = ExecType.Max;
	}

	public void BringIn( Action<ExecType> onSelect, Action<ExecType> onClose )
	{
		_onSelect = onSelect;
		_onClose = onClose;
		gameObject.SetActive( true );
	}

	public void Dismiss()
	{
		NGUITools.Destroy( gameObject );
		if ( _onClose != null ) {
			_onClose( _selected );
		}
	}

	private void OnClickSell()
	{
		Select( ExecType.Sell );
	}

	private void OnClickExpand()
	{
		Select( ExecType.Expand );
	}

	private void OnClickCancel()
	{
		Select( ExecType.Cancel );
	}

	private void Select( ExecType type )
	{
		if ( _onSelect != null ) {
			Action<ExecType> onSelect = _onSelect;
			// Cleared before the call, so later taps are ignored and the reported choice stays the
			// first.
			_onSelect = null;
			_selected = type;
			onSelect( type );
		}
	}
}

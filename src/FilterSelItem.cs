using UnityEngine;

/// <summary>
/// A selectable item of a list: its label and button sprites. A tap sends the message set with
/// SetParentObj to that object, with the item itself.
/// </summary>
public class FilterSelItem : MonoBehaviour
{
	public enum ButtonType
	{
		Active,
		BtnModeSelected,
	}

	[SerializeField] private UISprite _button = null;
	[SerializeField] private UILabel _label = null;

	private int _idx;
	private bool _selected;
	private bool _seDisabled;
	private GameObject _parent;
	private string _message;
	private string[] _spriteNames = new string[] { "Com_Button02_Normal01", "Com_Button02_Select01" };

	public void InitializeItem( int idx, bool selected, string text, float width )
	{
		_idx = idx;
		_label.text = text;
		_button.width = (int)width;
		SetSelectState( selected );
	}

	public int GetIdx()
	{
		return _idx;
	}

	public void Hide( bool hide )
	{
		gameObject.SetActive( !hide );
	}

	/// <summary>
	/// The item acts as a button, shown by its button sprites.
	/// </summary>
	public void SetButtonMode()
	{
		SetSelectState( _selected );
	}

	public void SetButtonSpriteName( ButtonType type, string spriteName )
	{
		_spriteNames[ (int)type ] = spriteName;
		SetSelectState( _selected );
	}

	public void SetSelectState( bool selected )
	{
		_selected = selected;
		_button.spriteName = _spriteNames[ (int)( selected ? ButtonType.BtnModeSelected : ButtonType.Active ) ];
	}

	/// <summary>
	/// The tap makes no sound of its own.
	/// </summary>
	public void DisableSE( bool disable )
	{
		_seDisabled = disable;
	}

	public void SetParentObj( GameObject parent, string message )
	{
		_parent = parent;
		_message = message;
	}

	private void OnClick()
	{
		if ( !_seDisabled ) {
			SoundManager.GetSePlayer().PlaySE( "SE_TOUCH" );
		}
		if ( _parent != null ) {
			_parent.SendMessage( _message, this );
		}
	}
}

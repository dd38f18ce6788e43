using UnityEngine;

/// <summary>
/// The frame around a screen with its Close, SwitchState, Sort and Back buttons. A button tapped
/// while shown sends OnTouch&lt;button&gt; to the owner.
/// </summary>
public class PanelCommonEdge : MonoBehaviour
{
	public enum ObjectType
	{
		Close,
		SwitchState,
		Sort,
		Back,
	}

	[SerializeField] private GameObject _edgeBase = null;
	[SerializeField] private GameObject _buttonClose = null;
	[SerializeField] private GameObject _buttonSwitchState = null;
	[SerializeField] private GameObject _buttonSort = null;
	[SerializeField] private GameObject _buttonBack = null;

	private GameObject _owner;

	public void Initialize( GameObject owner )
	{
		_owner = owner;
	}

	public void SetEdgeBaseActive( bool active )
	{
		_edgeBase.SetActive( active );
	}

	public void SetObjectActive( ObjectType type, bool active )
	{
		GetObject( type ).SetActive( active );
	}

	public bool IsObjectActive( ObjectType type )
	{
		return GetObject( type ).activeSelf;
	}

	/// <summary>
	/// Whether the button can be touched now: shown, on an edge that is shown.
	/// </summary>
	public bool IsObjectEnable( ObjectType type )
	{
		return GetObject( type ).activeInHierarchy;
	}

	/// <summary>
	/// The edge opens no dialog of its own here.
	/// </summary>
	public bool IsDispDialog()
	{
		return false;
	}

	private GameObject GetObject( ObjectType type )
	{
		switch ( type ) {
			case ObjectType.Close:
				return _buttonClose;
			case ObjectType.SwitchState:
				return _buttonSwitchState;
			case ObjectType.Sort:
				return _buttonSort;
			default:
				return _buttonBack;
		}
	}

	private void Touch( ObjectType type, string message )
	{
		if ( _owner != null && IsObjectEnable( type ) ) {
			_owner.SendMessage( message );
		}
	}

	private void OnClickClose()
	{
		Touch( ObjectType.Close, "OnTouchClose" );
	}

	private void OnClickSwitchState()
	{
		Touch( ObjectType.SwitchState, "OnTouchSwitchState" );
	}

	private void OnClickSort()
	{
		Touch( ObjectType.Sort, "OnTouchSort" );
	}

	private void OnClickBack()
	{
		Touch( ObjectType.Back, "OnTouchBack" );
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Long-press menu: holding for more than PRESS_TIME opens a list of choices, and releasing while
/// it is open runs onClick.
/// </summary>
public class ButtonSelecter : MonoBehaviour {
	public UITweener	_tween;
	public UIGrid		_gridSelcterItem;
	public int			selected;

	// Callbacks executed when the button is released while the choices are shown
	public List<EventDelegate> onClick = new List<EventDelegate>();

	private bool		_isPressed; // Whether it was pressed
	private float		_counter;   // Press time counter
	private readonly float PRESS_TIME = 0.4f; // Pressing time to determine the button has been pressed

	protected List<SelecterItem> _itemList; // Created selecter items

	void Awake(){
		_itemList = new List<SelecterItem>();

		Initialize();
	}

	void Update() {
		if ( _isPressed ) {
			_counter += Time.deltaTime;

			// Opening resets selected to 0, so a release without dragging over an item reports 0.
			if ( ( _counter > PRESS_TIME ) && !_tween.gameObject.activeSelf ) {
				// Pushed the button
				// 下ボタンを押したので下部に広がる選択肢を表示する
				_tween.gameObject.SetActive( true );
				_tween.PlayForward();

				selected = 0;
			}
		} else {
			// The counter is cleared on the first frame after release, so press time never carries
			// over between presses.
			_counter = 0;
		}
	}

	public void Initialize() {
	}

	/// <summary>
	/// Adding a Selecter Item
	/// </summary>
	/// <param name="str">String.</param>
	public void AddSelecterItem( string str ) {
		GameObject selecterItem = NGUITools.AddChild( _gridSelcterItem.cachedGameObject, Resources.Load( "2D/Prefab/UI/SelecterItem" ) as GameObject );
		SelecterItem item = selecterItem.GetComponent <SelecterItem>();
		// The name uses the count before the add, and the index uses the count after it. For
		// example, the first item is "000_SelecterItem" with index 1, so drag indices start at 1
		// and 0 means no item.
		item.name = string.Format( "{0:D3}_SelecterItem", _itemList.Count );
		_itemList.Add ( item );

		item.Initialize ( gameObject, str, _itemList.Count );
	}

	/// <summary>
	/// Select an item pointed at
	/// </summary>
	/// <param name="index">Index.</param>
	public void SetIndex( int index ) {
		selected = index;
	}

	public void OnPress() {
		_isPressed = true;
	}

	public void OnRelease() {
		if ( _tween.gameObject.activeSelf ) {
			// Only a release while the choices are shown fires the callbacks. A short tap does
			// nothing.
			EventDelegate.Execute( onClick );
			_tween.PlayReverse();
		}
		
		_isPressed = false;
	}

	/// <summary>
	/// Dragging back over the button itself clears the choice to 0.
	/// </summary>
	public void OnDragOver() {
		SetIndex( 0 );
	}
	
	public void OnFinishedTween() {
		// The list is hidden only after the reverse play has finished, so the closing animation
		// stays visible.
		if ( _tween.direction != AnimationOrTween.Direction.Forward ) {
			_tween.gameObject.SetActive( false );
		}
	}
}

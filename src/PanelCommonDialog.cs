using System;
using UnityEngine;

/// <summary>
/// The common dialog: a title, a message, OK and Cancel.
/// The dialog does not close itself; the callback calls Dismiss.
/// </summary>
public class PanelCommonDialog : MonoBehaviour
{
	public enum TitleType
	{
		None,
		TextOnly,
		Prefab,
		Message,
		CommonBase,
	}

	public static readonly string CautionTitlePrefab = "2D/Prefab/Common/CautionTitle";

	public UILabel _title;
	public UILabel _message;
	public UILabel _okLabel;
	public UILabel _cancelLabel;
	public GameObject _okButton;
	public GameObject _cancelButton;

	private Action<bool> _callback;
	private Action<bool> _closeCallback;
	private bool _result;

	public void SetCommonDialog( Action<bool> callback, TitleType titleType, string title, string message, bool okButton, bool cancelButton )
	{
		SetCommonDialog( callback, titleType, title, message, okButton, cancelButton, false );
	}

	/// <summary>
	/// closeCallback is called when the dialog goes.
	/// </summary>
	public void SetCommonDialog( Action<bool> callback, Action<bool> closeCallback, TitleType titleType, string title, string message, bool okButton, bool cancelButton, bool isTop )
	{
		_closeCallback = closeCallback;
		SetCommonDialog( callback, titleType, title, message, okButton, cancelButton, isTop );
	}

	/// <summary>
	/// isTop only orders the drawing, which there is none of here. A Prefab title is art, not text.
	/// </summary>
	public void SetCommonDialog( Action<bool> callback, TitleType titleType, string title, string message, bool okButton, bool cancelButton, bool isTop )
	{
		_callback = callback;
		_title.text = title ?? string.Empty;
		_title.cachedGameObject.SetActive( titleType != TitleType.None && titleType != TitleType.Prefab );
		_message.text = message ?? string.Empty;
		_okButton.SetActive( okButton );
		_okLabel.cachedGameObject.SetActive( okButton );
		_cancelButton.SetActive( cancelButton );
		_cancelLabel.cachedGameObject.SetActive( cancelButton );
	}

	public void SetOKButtonTxt( string text )
	{
		_okLabel.text = text ?? string.Empty;
	}

	public void SetCancelButtonTxt( string text )
	{
		_cancelLabel.text = text ?? string.Empty;
	}

	public void OnClickOK()
	{
		if ( _okButton.activeSelf && _callback != null ) {
			_result = true;
			_callback( true );
		}
	}

	public void OnClickCancel()
	{
		if ( _cancelButton.activeSelf && _callback != null ) {
			_callback( false );
		}
	}

	public void Dismiss()
	{
		Dismiss( false );
	}

	/// <summary>
	/// The object goes at the end of the frame; it answers no tap after this.
	/// </summary>
	public void Dismiss( bool immediate )
	{
		_callback = null;
		Destroy( gameObject );
		if ( _closeCallback != null ) {
			_closeCallback( _result );
			_closeCallback = null;
		}
	}
}

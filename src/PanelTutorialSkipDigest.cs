using System;
using UnityEngine;

/// <summary>
/// The digest of the skipped tutorial; its OK button works once the server has skipped it.
/// </summary>
public class PanelTutorialSkipDigest : MonoBehaviour
{
	[SerializeField]
	private UILabel _message;
	[SerializeField]
	private UIButton _okButton;

	private Action _onOk;

	public void Initialize( string playerName )
	{
		_message.text = playerName + "與夥伴們的旅程，\n就從這裡開始。";
		_okButton.isEnabled = false;
	}

	public void Show( Action onOk )
	{
		_onOk = onOk;
		gameObject.SetActive( true );
	}

	public void EnableOkButton()
	{
		_okButton.isEnabled = true;
	}

	public void OnClickOK()
	{
		if ( _okButton.isEnabled && _onOk != null ) {
			_onOk();
		}
	}
}

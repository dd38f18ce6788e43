using UnityEngine;

/// <summary>
/// Account transfer: an ID and a password that the server checks. The outcome goes to the owner as
/// CloseTransAccountPanel (true once the transfer is done, false on cancel).
/// </summary>
public class PanelTransAccount : MonoBehaviour
{
	public UIInput InputID;
	public UIInput InputPassword;
	public UILabel _error;

	private GameObject _owner;
	private bool _requesting;

	public void Initialize( GameObject owner )
	{
		_owner = owner;
		_error.text = string.Empty;
	}

	public void OnClickOK()
	{
		if ( _owner == null || _requesting ) {
			return;
		}
		string id = InputID.value.Trim();
		string password = InputPassword.value.Trim();
		if ( id.Length == 0 || password.Length == 0 ) {
			_error.text = "請輸入ID與密碼。";
			return;
		}
		_error.text = string.Empty;
		_requesting = true;
		SequenceManager.ShowProgressIcon( true );
		DataManager.accessor.transferAccount( OnTransferResult, id, password );
	}

	public void OnClickCancel()
	{
		if ( !_requesting ) {
			Close( false );
		}
	}

	private void OnTransferResult( DP_RESULT result )
	{
		SequenceManager.ShowProgressIcon( false );
		_requesting = false;
		if ( this == null ) {
			return;
		}
		if ( result != DP_RESULT.OK ) {
			_error.text = "ID或密碼錯誤。";
			return;
		}
		Close( true );
	}

	// Answers once; the panel goes at the end of the frame.
	private void Close( bool startGame )
	{
		if ( _owner == null ) {
			return;
		}
		GameObject owner = _owner;
		_owner = null;
		Destroy( gameObject );
		owner.SendMessage( "CloseTransAccountPanel", startGame );
	}
}

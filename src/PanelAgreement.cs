using UnityEngine;

/// <summary>
/// The terms of use, to accept or decline. The answer goes to the owner as CloseAgreementMessage.
/// </summary>
public class PanelAgreement : MonoBehaviour
{
	private const string TermsText = "使用規範\n\n1. 請勿將帳號轉讓或借給他人。\n2. 請勿使用不正當的手段進行遊戲。\n3. 遊戲內容可能未經通知而變更。\n\n點擊「同意」即表示您同意以上規範。";

	public UILabel _terms;

	private GameObject _owner;

	public void Initialize( GameObject owner )
	{
		_owner = owner;
		_terms.text = TermsText;
	}

	public void OnClickAccept()
	{
		Close( true );
	}

	public void OnClickDecline()
	{
		Close( false );
	}

	// Answers once; the panel goes at the end of the frame.
	private void Close( bool accept )
	{
		if ( _owner == null ) {
			return;
		}
		GameObject owner = _owner;
		_owner = null;
		Destroy( gameObject );
		owner.SendMessage( "CloseAgreementMessage", accept );
	}
}

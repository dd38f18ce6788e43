using UnityEngine;

/// <summary>
/// The coin shop. Buying is a store this source lacks: the shop shows and closes, and its close
/// is sent to the object set.
/// </summary>
public class PanelCoinShop : MonoBehaviour
{
	private GameObject _closeTarget;
	private string _closeMethod;

	public void setCloseCallback( GameObject target, string method )
	{
		_closeTarget = target;
		_closeMethod = method;
	}

	public void BringIn( UtilLoginBonus.VipBonusType vipBonus )
	{
		gameObject.SetActive( true );
	}

	private void OnClickClose()
	{
		if ( !gameObject.activeSelf ) return;
		gameObject.SetActive( false );
		if ( _closeTarget != null ) {
			_closeTarget.SendMessage( _closeMethod );
		}
	}
}

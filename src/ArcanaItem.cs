using UnityEngine;

/// <summary>
/// One card in a list. A tap and a long press are reported to the panel that made it.
/// </summary>
public class ArcanaItem : MonoBehaviour
{
	public CardInfo cardInfo;

	/// <summary>
	/// How many cards of this ID the item stands for.
	/// </summary>
	public int num;

	private GameObject _target;

	public void Initialize( GameObject target, CardInfo card, int count )
	{
		_target = target;
		cardInfo = card;
		num = count;
	}

	private void OnClick()
	{
		_target.SendMessage( "OnClickArcana", this );
	}

	private void OnLongPress()
	{
		_target.SendMessage( "ShowCardInfo", this );
	}
}

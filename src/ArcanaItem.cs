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

	[SerializeField] private UILabel _label = null;

	private GameObject _target;

	public void Initialize( GameObject target, CardInfo card, int count )
	{
		_target = target;
		cardInfo = card;
		num = count;
		SetText( false );
	}

	/// <summary>
	/// Shows the card's rarity and number, or its level and attack.
	/// </summary>
	public void SetText( bool status )
	{
		_label.text = ( status ? "Lv" + cardInfo.lv + " ATK" + cardInfo.atk : "R" + cardInfo.rarity + " No." + cardInfo.ID ) + " ×" + num;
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

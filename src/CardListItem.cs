using UnityEngine;

/// <summary>
/// A card's row in a card list.
/// </summary>
public class CardListItem : MonoBehaviour
{
	private CardInfo _cardInfo;

	public CardInfo GetCardInfo()
	{
		return _cardInfo;
	}
}

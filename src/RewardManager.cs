using System.Collections.Generic;

/// <summary>
/// Rewards: the cards newly obtained since the list was last cleared.
/// </summary>
public static class RewardManager
{
	private static List<long> _newCardList = new List<long>();

	public static void ClearNewCardList()
	{
		_newCardList.Clear();
	}
}

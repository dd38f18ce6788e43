/// <summary>
/// Heroic expansion cards.
/// </summary>
public static class daExpansion
{
	/// <summary>
	/// The owned card of that id, or null.
	/// </summary>
	public static CardInfo GetCardInfo( int id )
	{
		return System.Array.Find( DataManager.user.player.card, c => c.ID == id );
	}
}

/// <summary>
/// A card the player owns.
/// </summary>
public class CardInfo
{
	/// <summary>
	/// Rarities start at R3, so R3 is index 0.
	/// </summary>
	public static int GetRarityIndex( int rarity )
	{
		return rarity - 3;
	}
}

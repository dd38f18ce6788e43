/// <summary>
/// A card the player owns, as the server sends it.
/// </summary>
public class CardInfo
{
	public long idx;		// the card's own number
	public int ID;			// character or weapon id
	public MasterDataTable.CommonRewardType type;
	public int lv;
	public int rarity;
	public int hp;
	public int atk;
	public int def;
	public int badge;		// 0: none
	public bool isLock;

	/// <summary>
	/// Rarities start at R3, so R3 is index 0.
	/// </summary>
	public static int GetRarityIndex( int rarity )
	{
		return rarity - 3;
	}
}

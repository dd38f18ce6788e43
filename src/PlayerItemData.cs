/// <summary>
/// An item the player holds and how many.
/// </summary>
public class PlayerItemData
{
	public int item_id;
	public long cnt;
}

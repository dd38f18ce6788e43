/// <summary>
/// The reward a place gives once its route is open.
/// </summary>
public class daPlaceReward
{
	public int item_id;
	public int num;
}

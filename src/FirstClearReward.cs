/// <summary>
/// A reward for reaching an expedition count for the first time.
/// </summary>
public class FirstClearReward
{
	public int num;		// the expedition count
}

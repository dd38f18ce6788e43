/// <summary>
/// The reward sequence, which is not in this source: only what the screens that lead to it set.
/// </summary>
public static class SeqReward
{
	/// <summary>
	/// Set by the alchemy screen so that the reward screen plays its alchemy effect.
	/// </summary>
	public static bool IsAlchemy;
}

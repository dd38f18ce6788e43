/// <summary>
/// A block of expeditions, by expedition count.
/// </summary>
public class ConquestBlockData
{
	public int start_expedition_cnt;
	public int end_expedition_cnt;
}

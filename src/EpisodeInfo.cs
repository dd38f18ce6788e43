/// <summary>
/// An episode: its quests in play order.
/// </summary>
public class EpisodeInfo
{
	public int[] quest = new int[0];
	public bool collabo;
}

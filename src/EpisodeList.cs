/// <summary>
/// A story's episodes.
/// </summary>
public class EpisodeList
{
	public EpisodeInfo[] episode = new EpisodeInfo[0];
}

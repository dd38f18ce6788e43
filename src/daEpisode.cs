/// <summary>
/// The side, collaboration and campaign stories (DataManager.episode), as the server sends them.
/// </summary>
public class daEpisode
{
	public EpisodeList[] side = new EpisodeList[0];
	public EpisodeList[] collabo = new EpisodeList[0];
	public EpisodeList[] campaign = new EpisodeList[0];

	public EpisodeList[] getSideStoryEpisode()
	{
		return side;
	}

	public EpisodeList[] getCollaboStoryEpisode()
	{
		return collabo;
	}

	public EpisodeList[] getCampaginEpisode()
	{
		return campaign;
	}

	/// <summary>
	/// The side or collaboration episode holding that quest; null for none.
	/// </summary>
	public EpisodeInfo getSideStoryEpisodeInfo( int questId )
	{
		foreach ( EpisodeList[] lists in new EpisodeList[][] { side, collabo } ) {
			foreach ( EpisodeList list in lists ) {
				EpisodeInfo info = System.Array.Find( list.episode, e => System.Array.IndexOf( e.quest, questId ) >= 0 );
				if ( info != null ) {
					return info;
				}
			}
		}
		return null;
	}
}

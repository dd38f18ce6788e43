/// <summary>
/// The alchemy event running now (DataManager.alchemyEvent), as the server sends it.
/// </summary>
public class daAlchemyEvent
{
	/// <summary>
	/// null when no event runs.
	/// </summary>
	public AlchemyEventData now;

	public AlchemyEventData GetNowAlchemyEventData()
	{
		return now;
	}

	public bool IsAnomalyOpen()
	{
		return now != null && now.anomaly_open;
	}

	public bool IsEventCharaComment()
	{
		return now != null && !string.IsNullOrEmpty( now.comment_texture );
	}

	public int GetEventCharaCommentNo()
	{
		return now != null ? now.comment_no : 0;
	}

	public string GetEventCharaCommentTextureName()
	{
		return now != null ? now.comment_texture : string.Empty;
	}

	public string GetEventCharaCommentContents()
	{
		return now != null ? now.comment : string.Empty;
	}

	public string GetAlchemyBundlePath( bool isDialog )
	{
		if ( now == null ) {
			return string.Empty;
		}
		return isDialog ? now.dialog_bundle : now.bundle;
	}
}

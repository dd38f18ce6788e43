/// <summary>
/// An alchemy event, as the server sends it.
/// </summary>
public class AlchemyEventData
{
	public enum EventType
	{
		Normal,
		SpecialEvent,
	}

	public int event_id;
	public EventType type;

	/// <summary>
	/// The event opens alchemy to players who have not met its conditions.
	/// </summary>
	public bool anomaly_open;

	/// <summary>
	/// The asset bundles of the event's screen and of its dialogs.
	/// </summary>
	public string bundle;
	public string dialog_bundle;

	/// <summary>
	/// The character's comment: its number (each shown once), picture and text.
	/// </summary>
	public int comment_no;
	public string comment_texture;
	public string comment;

	public bool IsEvent( EventType eventType )
	{
		return type == eventType;
	}
}

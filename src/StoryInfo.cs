/// <summary>
/// A story of the story book, as the server sends it: its category and chapter, and the quest,
/// event or character whose drama or details it shows.
/// </summary>
public class StoryInfo
{
	public PanelScenario.ScenarioType type;
	public int chapter;
	public string title = string.Empty;
	public int quest_id;
	public bool newcomer;		// the drama for new players
	public int event_id;
	public int mode;
	public int cid;
}

/// <summary>
/// A quest as the map shows it, as the server sends it.
/// </summary>
public class QuestDigest
{
	public int quest_id;
	public QuestType type;
	public QuestKind kind;
	public string name = string.Empty;
	public int area_id;
	public int place_id;		// the town of a place quest
	public int from;			// the ends of a route quest
	public int to;
	public int stamina;
	public int mop_up_point_id;
	public int touha_id;		// the subjugation event a quest belongs to, 0 for none
	public ItemDetail[] eneset_treasure;

	public bool isRouteQuest
	{
		get { return kind == QuestKind.Route; }
	}

	public bool IsTouhaEventQuest()
	{
		return touha_id > 0;
	}
}

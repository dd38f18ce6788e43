/// <summary>
/// A quest open to the player.
/// </summary>
public class QuestCurrent
{
	public int id;
}

using UnityEngine;

/// <summary>
/// Quests (DataManager.quest), as the server sends them; the time of the last main quest played,
/// kept in prefs.
/// </summary>
public class daQuest
{
	private static readonly string LastV3MainQuestTimePrefs = "LastV3MainQuestTime";

	public QuestDigest[] digests = new QuestDigest[0];
	public QuestCurrent[] current = new QuestCurrent[0];
	public QuestDigest lastPlayedQuest;		// null when no quest was played
	public QuestDigest nextMainQuest;		// null after the last main quest

	public static void ClearLastV3MainQuestTime()
	{
		if ( PlayerPrefs.HasKey( LastV3MainQuestTimePrefs ) ) {
			PlayerPrefs.DeleteKey( LastV3MainQuestTimePrefs );
		}
	}

	public QuestDigest findDigest( int questId )
	{
		return System.Array.Find( digests, d => d.quest_id == questId );
	}

	/// <summary>
	/// The open quests of that type, in the server's order.
	/// </summary>
	public QuestCurrent[] getAllQuest( QuestType type )
	{
		return System.Array.FindAll( current, c => {
			QuestDigest digest = findDigest( c.id );
			return digest != null && digest.type == type;
		} );
	}
}

using UnityEngine;

/// <summary>
/// Quests: the time of the last main quest played, kept in prefs.
/// </summary>
public class daQuest
{
	private static readonly string LastV3MainQuestTimePrefs = "LastV3MainQuestTime";

	public static void ClearLastV3MainQuestTime()
	{
		if ( PlayerPrefs.HasKey( LastV3MainQuestTimePrefs ) ) {
			PlayerPrefs.DeleteKey( LastV3MainQuestTimePrefs );
		}
	}
}

/*
 * Declares one stored-key string per quest group for the new-quest marks; the component holds no
 * state or behaviour beyond these constants.
 */
using UnityEngine;

/// <summary>
/// The new quest marks' prefs keys; the icon is not in this source.
/// </summary>
public class NewQuestIcon : MonoBehaviour
{
	/// <summary>
	/// Renaming a value means marks saved under the old string are no longer found.
	/// </summary>
	public static readonly string PlayerPrefNameNewEventQuest = "NewEventQuest";
	public static readonly string PlayerPrefNameNewCollaboQuest = "NewCollaboQuest";
	public static readonly string PlayerPrefNameNewLegend1Quest = "NewLegend1Quest";
	public static readonly string PlayerPrefNameNewLegend2Quest = "NewLegend2Quest";
	public static readonly string PlayerPrefNameNewDailyQuest = "NewDailyQuest";
	public static readonly string PlayerPrefNameNewChallengeQuest = "NewChallengeQuest";
	public static readonly string PlayerPrefNameNewPastQuest = "NewPastQuest";
	public static readonly string PlayerPrefNameNewGrandSagaQuest = "NewGrandSagaQuest";
	public static readonly string PlyaerPrefNameNewOpenSeaQuest = "NewOpenSeaQuest";
}

using System;

[Serializable]
public enum ConquestWarningType
{
	ExpeditionParty,
	ExpeditionMember,
	EmptyParty,
	/// <summary>
	/// MAX equals the count of warning kinds before it, here 3.
	/// </summary>
	MAX
}
[Serializable]
public enum ConquestBaseState
{
	ConquestBaseState_Idle,
	ConquestBaseState_Smashed,
	ConquestBaseState_TurnEnd,
	ConquestBaseState_Night,
	ConquestBaseState_Wait,
	ConquestBaseState_Continue,
	ConquestBaseState_PrepComq,
	/// <summary>
	/// This last member ends the base states and its value 7 equals their count.
	/// </summary>
	ConquestStrategyParam_Max
}

/// <summary>
/// The player's conquest progress (DataManager.conquest.data), as the server sends it. Times are
/// server time.
/// </summary>
public class ConquestData
{
	public class RareExpedition
	{
		public int escape_at;		// when the rare base escapes, 0 for none
	}

	public int subjugation_id;		// the event taken part in, 0 for none
	public int expedition_cnt;
	public int reached_expedition_cnt;
	public int bravely_time;		// the end of the courage effect
	public int cmdRefillTime;		// when courage is full again
	public bool trying;
	public RareExpedition rare_expedition;
}

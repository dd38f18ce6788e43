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

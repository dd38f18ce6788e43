using System.Collections.Generic;

/// <summary>
/// The running campaigns (DataManager.various), as the server sends them.
/// </summary>
public class daVarious
{
	public Dictionary<int, float> ap_bonus = new Dictionary<int, float>();	// AP rate by quest

	/// <summary>
	/// 1 when no campaign changes the quest's AP.
	/// </summary>
	public float GetAPBonus( int questId )
	{
		float rate;
		return ap_bonus.TryGetValue( questId, out rate ) ? rate : 1f;
	}
}

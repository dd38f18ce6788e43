/// <summary>
/// An event's expeditions (DataManager.conquest.subjugation_expedition_info), as the server sends them.
/// </summary>
public class ConquestExpenditionData
{
	public int subjugation_id;
	public ConquestBlockData[] blocks = new ConquestBlockData[0];
	public FirstClearReward[] first_clear_reward = new FirstClearReward[0];
}

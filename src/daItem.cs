using System.Collections.Generic;

/// <summary>
/// Items (DataManager.item): their names by ItemCode, as the server sends them.
/// </summary>
public class daItem
{
	public static readonly int CostUpSilverNum = 25;	// the party cost a silver scroll gives
	public static readonly int CostUpGoldNum = 30;

	public Dictionary<int, string> names = new Dictionary<int, string>();

	public string GetName( int code )
	{
		string name;
		return names.TryGetValue( code, out name ) ? name : string.Empty;
	}
}

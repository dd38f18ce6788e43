using System.Collections.Generic;

/// <summary>
/// Items (DataManager.item): their names by ItemCode, as the server sends them.
/// </summary>
public class daItem
{
	public Dictionary<int, string> names = new Dictionary<int, string>();

	public string GetName( int code )
	{
		string name;
		return names.TryGetValue( code, out name ) ? name : string.Empty;
	}
}

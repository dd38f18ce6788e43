using System.Collections.Generic;

/// <summary>
/// The homeland table (DataManager.home).
/// </summary>
public class daHome
{
	public List<HomeDesc> masterData = new List<HomeDesc>();

	public HomeDesc find( int id )
	{
		return masterData.Find( h => h.id == id );
	}

	public string GetName( int id )
	{
		HomeDesc home = find( id );
		return home != null ? home.name : string.Empty;
	}

	/// <summary>
	/// Homeland names by id, in table order.
	/// </summary>
	public static Dictionary<int, string> GetIndexNameList()
	{
		Dictionary<int, string> list = new Dictionary<int, string>();
		foreach ( HomeDesc home in DataManager.home.masterData ) {
			list[ home.id ] = home.name;
		}
		return list;
	}
}

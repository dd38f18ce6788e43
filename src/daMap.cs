/// <summary>
/// The map (DataManager.map).
/// </summary>
public class daMap
{
	public daAreaInfo[] areas = new daAreaInfo[0];

	public daAreaInfo[] getAreas()
	{
		return areas;
	}

	/// <summary>
	/// The name of the place whose gacha has that number; empty for none.
	/// </summary>
	public string getCharaPlaceName( int gacha )
	{
		foreach ( daAreaInfo area in areas ) {
			daPlaceInfo place = area.places.Find( p => p.gacha == gacha );
			if ( place != null ) {
				return place.name;
			}
		}
		return string.Empty;
	}

	public daAreaInfo getAreaInfo( int areaId )
	{
		return System.Array.Find( areas, a => a.areaId == areaId );
	}
}

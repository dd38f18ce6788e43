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

	public daAreaInfo getAreaInfo( int areaId )
	{
		return System.Array.Find( areas, a => a.areaId == areaId );
	}
}

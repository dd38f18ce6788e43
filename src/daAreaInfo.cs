using System.Collections.Generic;

/// <summary>
/// An area of the map, as the server sends it.
/// </summary>
public class daAreaInfo
{
	public List<daPlaceInfo> places = new List<daPlaceInfo>();
	public int areaId;
	public bool enable;
	public bool isCapped;
}

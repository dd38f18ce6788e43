/// <summary>
/// An area of the map, as the server sends it.
/// </summary>
public class daAreaInfo
{
	public int areaId;
	public bool enable;
	public bool isCapped;
}

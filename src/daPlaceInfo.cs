/// <summary>
/// A place of an area, as the server sends it.
/// </summary>
public class daPlaceInfo
{
	public int placeId;
	public int gacha;
}

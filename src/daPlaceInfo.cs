/// <summary>
/// A place of an area, as the server sends it.
/// </summary>
public class daPlaceInfo
{
	public int placeId;
	public int gacha;
	public string name = string.Empty;
	public float x;					// the landmark's position on the area map
	public float y;
	public ItemDetail treasure;		// null once opened
	public daPlaceReward reward;	// null once received
}

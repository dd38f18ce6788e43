/// <summary>
/// A route of an area, between two places.
/// </summary>
public class daRouteInfo
{
	public int from;
	public int to;
}

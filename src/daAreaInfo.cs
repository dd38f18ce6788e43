using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An area of the map, as the server sends it.
/// </summary>
public class daAreaInfo
{
	public List<daPlaceInfo> places = new List<daPlaceInfo>();
	public List<daRouteInfo> routes = new List<daRouteInfo>();
	public int areaId;
	public string name = string.Empty;
	public bool enable;
	public bool isCapped;
	public int open;		// when its chapter opens (server time); negative while unscheduled
	public int rank;		// the player level it needs

	public daPlaceInfo getPlace( int placeId )
	{
		return places.Find( p => p.placeId == placeId );
	}

	public Vector3 getLandmarkPos( int placeId )
	{
		daPlaceInfo place = getPlace( placeId );
		return place != null ? new Vector3( place.x, place.y, 0f ) : Vector3.zero;
	}
}

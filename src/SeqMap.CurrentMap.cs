/*
 * Static map position that outlives the map sequence, so the map reopens where it was. A value of
 * -1 means no world, area or town is chosen.
 */
using UnityEngine;

public partial class SeqMap : MonoBehaviour
{
    public enum MapType
    {
        World,
        Area,
        Town,
    }

    // Where the map opens next time.
    public static MapType _currentMapType = MapType.World;
    public static int _currentWorldID = -1;
    public static int _currentAreaID = -1;
    public static int _currentTownID = -1;

    public static void ClearMapStaticValues()
    {
        _currentMapType = MapType.World;
        _currentWorldID = -1;
        _currentAreaID = -1;
        _currentTownID = -1;
    }
}

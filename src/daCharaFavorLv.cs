using System.Collections.Generic;

/// <summary>
/// The player's favour level with each character (DataManager.charaFavorLv), as the server sends it.
/// </summary>
public class daCharaFavorLv
{
	public const int DENJU_LEVEL = 5;		// the level that opens the handed-down skill
	public const int VIGNETTE_LV1 = 3;		// the levels of the vignette lines
	public const int VIGNETTE_LV2 = 6;
	public const int VIGNETTE_LV3 = 9;

	public Dictionary<int, int> favor = new Dictionary<int, int>();		// level by character

	public int getCharaFavorLv( int cid )
	{
		int lv;
		return favor.TryGetValue( cid, out lv ) ? lv : 0;
	}
}

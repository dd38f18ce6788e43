/// <summary>
/// Starts at 1 so Max is 4, one more than the last real type; arrays indexed by it leave slot 0
/// unused.
/// </summary>
public enum SoundType
{
	BGM = 1,
	SE,
	BattleBGM,
	Max
}

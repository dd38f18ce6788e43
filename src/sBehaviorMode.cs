/// <summary>
/// _modeArray is a reference, so copies of this struct share one array.
/// </summary>
public struct sBehaviorMode
{
	public eCharaType _charaType;

	public MOVE_TYPE _moveType;

	public BATTLE_TYPE _battleType;

	public int _level;

	public eBehaviorMode[] _modeArray;
}

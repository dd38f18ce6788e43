/// <summary>
/// Enemy entrance styles valued 0 to 3, with MAX equal to 4, the number of styles before it.
/// </summary>
public enum ENEMY_ADVENT_TYPE
{
	WALK,
	FALL,
	DASH,
	ANIM,
	MAX
}

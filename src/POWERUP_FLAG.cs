/// <summary>
/// NONE is 0, the default for an unset power-up.
/// </summary>
public enum POWERUP_FLAG
{
	NONE,
	NO_DEAD,
	GUARD_BULLET
}

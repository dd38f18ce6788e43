/// <summary>
/// Five status effects, FIRE through BLIND, with sequential values 0 to 4.
/// </summary>
public enum EFFECT_FLAG
{
	FIRE,
	ICE,
	POISON,
	SLOW,
	BLIND
}

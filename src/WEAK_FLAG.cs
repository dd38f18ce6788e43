/// <summary>
/// FIRE is 0 and ICE is 1, plain values rather than bits.
/// </summary>
public enum WEAK_FLAG
{
	FIRE,
	ICE
}

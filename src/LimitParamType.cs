/// <summary>
/// Paired with a limit kind: only, under or over a threshold; MAX counts them.
/// </summary>
public enum LimitParamType
{
	only,
	under,
	over,
	MAX
}

/// <summary>
/// Starts at 1, so 0 is not a grade; higher values are better, with E = 1 and SSS = 12.
/// </summary>
public enum SortieEvaluation
{
	E = 1,
	D,
	C,
	B,
	BB,
	BBB,
	A,
	AA,
	AAA,
	S,
	SS,
	SSS
}

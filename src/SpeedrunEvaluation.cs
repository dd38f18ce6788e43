/// <summary>
/// NONE is 0, which shifts every grade up by one compared to SortieEvaluation, where E is 1; do not
/// cast directly between the two enums.
/// </summary>
public enum SpeedrunEvaluation
{
	NONE,
	E,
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

/// <summary>
/// Difficulty levels with implicit values from Easy at 0 up to Max at 5.
/// </summary>
public enum Difficulty
{
	Easy,
	Normal,
	Hard,
	VeryHard,
	Expert,
	Max
}

/// <summary>
/// Quest categories run from Chara at 0 up to Max at 10, with None set apart at -1.
/// </summary>
public enum QuestType
{
	None = -1,
	Chara,
	Campaign,
	Main,
	Other,
	Free,
	Sub,
	Event,
	Side,
	Speedrun,
	Secret,
	Max
}

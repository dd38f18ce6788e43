/// <summary>
/// None is 0, the default meaning no transition.
/// </summary>
public enum TransitionType
{
	None,
	Fade,
	FadeWait,
	Clock_Forward,
	Clock_Reverse,
	Tower_Enter,
	Tower_Exit,
	Speedrun_Enter,
	Speedrun_Exit
}

/// <summary>
/// Speedrun helpers: the prefs key of the first transition.
/// </summary>
public static class UtilSpeedrun
{
	public static readonly string FirstTransition = "SpeedrunFirstTransition";
}

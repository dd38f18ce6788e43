/// <summary>
/// The screen transition between sequences.
/// </summary>
public static class LoadingTransition
{
	public enum TransitionState
	{
		FadeOut,
		FadeIn,
		Max,
	}
}

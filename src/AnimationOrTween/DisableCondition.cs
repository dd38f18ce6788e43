namespace AnimationOrTween
{
	/// <summary>
	/// DoNotDisable is 0, the default; the sign picks which play direction ends in a disable.
	/// </summary>
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable,
		DisableAfterForward
	}
}

/// <summary>
/// A vignette motion: the voice of each of its home lines, a format of the character's id.
/// </summary>
public class VignetteMotionData
{
	public enum HomeMotionType
	{
		Favor_01,
		Favor_02,
		Favor_03,
	}

	public int id;
	public string[] home_voice = new string[0];		// by HomeMotionType

	/// <summary>
	/// Empty when the motion has no such line.
	/// </summary>
	public string GetHomeVoice( HomeMotionType type, int cid )
	{
		return (int)type < home_voice.Length ? string.Format( home_voice[ (int)type ], cid ) : string.Empty;
	}
}

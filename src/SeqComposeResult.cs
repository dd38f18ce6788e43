using UnityEngine;

/// <summary>
/// The fusion result screen's statics; the screen is not in this source.
/// </summary>
public class SeqComposeResult : MonoBehaviour
{
	public enum ExecMode
	{
		WeaponEvolve,
		RuneGetCompose,
	}

	public static string ReturnSeqName;		// the sequence to go back to
	public static ExecMode ComposeExecMode;
	public static bool IsSkipComposeEffect;
}

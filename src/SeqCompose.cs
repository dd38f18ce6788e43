using UnityEngine;

/// <summary>
/// The fusion screen's statics; the screen is not in this source.
/// </summary>
public class SeqCompose : MonoBehaviour
{
	public static long _baseCharaIdx = -1;

	public static void ClearComposeData()
	{
		_baseCharaIdx = -1;
	}
}

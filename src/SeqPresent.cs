using UnityEngine;

/// <summary>
/// The present box screen's statics; the screen is not in this source.
/// </summary>
public class SeqPresent : MonoBehaviour
{
	private static int _presentCount;		// presents waiting
	private static int _historyCount;		// presents received

	public static void ClearPresentCounts()
	{
		_presentCount = 0;
		_historyCount = 0;
	}
}
